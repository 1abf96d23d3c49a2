/*
 * Moves a dust emitter to the landing point and emits a burst. Every third landing (counter values
 * 2, 5, 8 and so on) emits 22 particles, and the others emit 12.
 */
using UnityEngine;

public class FXCarLanding : MonoBehaviour 
{
	public static FXCarLanding Instance;
	public ParticleSystem ps;

	[SerializeField]
	private int counter;

	private Transform tr;

	private void Awake ()
	{
		Instance = this;
		tr = GetComponent<Transform>();
	}

	public void Show (Vector3 __pos)
	{
		if (ps != null) 
		{
			tr.position = __pos;

			counter ++;

			// Rewinds the particle system's playback time before emitting.
			ps.time = 0f;
			if(counter % 3 == 2)
			{
				ps.Emit(22);
			}
			else
			{
				ps.Emit(12);
			}
		}
	}
}
