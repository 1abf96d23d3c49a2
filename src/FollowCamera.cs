/*
 * Each LateUpdate copies only the game camera's x position, keeping this object's own y and z.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour 
{
	public Transform tr;

	private void Awake ()
	{
		tr = GetComponent<Transform>();
	}

	void LateUpdate ()
	{
		Vector3 temp = tr.position;
		temp.x = GameCamera.Instance.tr.position.x;
		tr.position = temp;
	}
}
