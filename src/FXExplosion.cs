/*
 * Keeps at most one explosion particle object alive. Each Show destroys the previous one and
 * instantiates the prefab at the given position, and OnGameInit destroys any leftover.
 */
using UnityEngine;

public class FXExplosion : MonoBehaviour 
{
	public static FXExplosion Instance;
	
	public GameObject psCreated;
	private Transform tr;

	public GameObject psPrefab;
	
	private void Awake ()
	{
		Instance = this;

		tr = GetComponent<Transform>();
	}

	public void Show (Vector3 __pos)
	{
		tr.position = __pos;

		if (psCreated != null) 
		{
			Destroy(psCreated);
			psCreated = null;
		}

		//Create
		psCreated = Instantiate(psPrefab, tr.position, Quaternion.identity);
	}

	public void OnGameInit ()
	{
		if (psCreated != null) 
		{
			Destroy(psCreated);
			psCreated = null;
		}
	}
}
