/*
 * Enlarges the UI element to `to` while the pointer is pressed and restores `from` on release.
 * Both steps happen only while the Button on the same object is interactable, so a button disabled
 * mid-press keeps the pressed scale.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonScaleOnClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one * 1.1f;

	private void Start ()
	{
		GetComponent<RectTransform>().localScale = from;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (GetComponent<Button>().interactable)
		{
			transform.localScale = to;
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (GetComponent<Button>().interactable)
		{
			transform.localScale = from;
		}
	}
}
