/*
 * Recycles a fixed set of foreground pieces so they keep appearing ahead of the car, and swaps ice
 * or sand decoration by theme. Awake stores each piece's starting position, and OnGameInit
 * restores those positions and rebuilds the ordered list trs. LateUpdate moves the rearmost piece
 * to the front, but only between OnGameStart and OnGameOver.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForegroundCycle : MonoBehaviour
{

	public static ForegroundCycle Instance;
	public bool canMove;
	public List<CycledObject> cycledObjects;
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
	

	void LateUpdate () 
	{
		if (canMove)
		{
			// Example: with the car at x=181, the first piece at 0 and the last at 320, the first
			// piece moves to 480 and goes to the end of trs; at most one piece moves per frame.
			if (Car.Instance.tr.position.x - trs[0].position.x > 180f)
			{
				Transform tr = trs[0];
				Vector3 pos = tr.position;
				pos.x = trs[cycledObjects.Count-1].position.x+160f;
				trs.RemoveAt(0);
				tr.position = pos;
				trs.Add(tr);
			}
		}
	}


	public void OnThemeChange()
	{
		if (ThemeManager.Instance.themeId == 0)
		{
			for (int i=0; i<envSandObjects.Length; i++)
			{
				envSandObjects[i].SetActive(false);
			}

			for (int i=0; i<envIceObjects.Length; i++)
			{
				envIceObjects[i].SetActive(true);
			}
		}
		else if (ThemeManager.Instance.themeId == 1)
		{
			for (int i=0; i<envSandObjects.Length; i++)
			{
				envSandObjects[i].SetActive(true);
			}

			for (int i=0; i<envIceObjects.Length; i++)
			{
				envIceObjects[i].SetActive(false);
			}
		}
	}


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



	[System.Serializable]
	public class CycledObject
	{
		public Vector3 pos;
		public Transform tr;
	}
}
