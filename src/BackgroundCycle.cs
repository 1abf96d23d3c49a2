using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The sky and clouds layer, the background twin of ForegroundCycle: pieces left behind the car
/// are moved past the last one while the run is on.
/// </summary>
public class BackgroundCycle : MonoBehaviour
{
	public static BackgroundCycle Instance;
	public bool canMove;
	public List<ForegroundCycle.CycledObject> cycledObjects;
	public List<Transform> trs;
	public GameObject[] envIceObjects;
	public GameObject[] envSandObjects;

	void Awake ()
	{
		Instance = this;
		trs = new List<Transform>();

		for (int i=0; i<cycledObjects.Count; i++)
		{
			cycledObjects[i].pos = cycledObjects[i].tr.position;
		}
	}

	/// <summary>
	/// Recycles only the leftmost piece, at most once per frame, 160 units past the last one.
	/// </summary>
	void LateUpdate ()
	{
		if (canMove)
		{
			if (Car.Instance.tr.position.x - trs[0].position.x > 180f)
			{
				Transform tr = trs[0];
				Vector3 pos = tr.position;
				pos.x = trs[trs.Count-1].position.x+160f;
				trs.RemoveAt(0);
				tr.position = pos;
				trs.Add(tr);
			}
		}
	}

	/// <summary>
	/// Shows the ice sky for theme 0 and the sand sky for theme 1.
	/// </summary>
	public void OnThemeChange ()
	{
		if (ThemeManager.Instance.themeId == 0 || ThemeManager.Instance.themeId == 1)
		{
			for (int i=0; i<envIceObjects.Length; i++)
			{
				envIceObjects[i].SetActive(ThemeManager.Instance.themeId == 0);
			}

			for (int i=0; i<envSandObjects.Length; i++)
			{
				envSandObjects[i].SetActive(ThemeManager.Instance.themeId == 1);
			}
		}
	}

	/// <summary>
	/// Puts the pieces back at their start positions, in list order.
	/// </summary>
	public void OnGameInit ()
	{
		trs.Clear();
		for (int i=0; i<cycledObjects.Count; i++)
		{
			cycledObjects[i].tr.position = cycledObjects[i].pos;
			trs.Add(cycledObjects[i].tr);
		}
	}

	public void OnGameStart ()
	{
		canMove = true;
	}

	public void OnGameOver ()
	{
		canMove = false;
	}
}
