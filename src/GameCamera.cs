/*
 * Follows the car horizontally from a fixed height and depth, eases between menu and in-game
 * framing offsets, and pulls the inner camera in or out with the car's height. OnGameInit snaps
 * everything to the menu offset at the car's x. OnGameStart sets the in-game offset as the target
 * that LateUpdate eases toward, and OnGameOver stops the following.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GameCamera : MonoBehaviour 
{
	public static GameCamera	Instance;
	public Camera gameCamera;  

    public float cameraSizeInMenu = 12f;
 	public float cameraSizeInGame = 18f;
 	public float cameraSizeInMenuLandscapeMode = 12f;
 	public float cameraSizeInGameLandscapeMode = 18f;

 	[Header("DISTANCE Z")]
 	public float targetDistanceZ;
 	public Vector3 cameraLocPos;
 	public AnimationCurve cameraDistanceZCurve;

 	[Header("OFFSET")]
	bool changeCameraOffset;
	public Vector3 cameraOffsetInMenu;
	public Vector3 cameraOffsetInGame;
	Vector3 cameraOffset;
	Vector3 cameraOffsetTarget;
	public float changeCameraOffsetSpeed = 10f;

	Transform target;
	Rigidbody2D targetRB;
	public Transform tr;
    public Vector3 velocity;
    public Vector3 velocityZ;
	bool canFollow = true;

	void Awake()
	{
		Instance = this;
		tr = GetComponent<Transform>();
	}

	void Start()
	{
		OnGameInit();
	}


	void LateUpdate()
	{
		if (changeCameraOffset)
		{
			// The offset is eased while it differs from the target in x, y or z.
			if (cameraOffset != cameraOffsetTarget)
			{
				// The offset moves at changeCameraOffsetSpeed units per second and snaps to the
				// target once within 0.1, which also ends the transition.
				if (Vector3.Distance(cameraOffset, cameraOffsetTarget) > 0.1f)
				{
					cameraOffset = Vector3.MoveTowards(cameraOffset, cameraOffsetTarget, changeCameraOffsetSpeed*Time.deltaTime);
				}
				else 
				{
					cameraOffset = cameraOffsetTarget;
					changeCameraOffset = false;
				}
			}
		}


		if (canFollow && targetRB != null)
		{
			float alpha = target.position.y;
			// Car height maps to 0..1 over 0 to 5 units, e.g. y=2.5 gives 0.5, and the curve turns
			// that into the child camera's local z.
			alpha = Mathf.Clamp(alpha, 0f, 5f)/5f;
			alpha = Mathf.Clamp(alpha, 0f, 1f);
			targetDistanceZ = cameraDistanceZCurve.Evaluate(alpha);
			// The smoothing time is six frames' worth of deltaTime, so the camera lags less at
			// higher frame rates.
			cameraLocPos = Vector3.SmoothDamp(cameraLocPos, new Vector3(cameraLocPos.x, cameraLocPos.y, targetDistanceZ), ref velocityZ, 6f*Time.deltaTime);
			gameCamera.transform.localPosition = cameraLocPos;

			Vector3 pos = tr.position;
			pos.x = targetRB.position.x + cameraOffset.x;
			// Only x follows the car; y and z come from the offset alone, so jumps of the car
			// don't move the rig vertically.
			pos.y = cameraOffset.y;
			pos.z = cameraOffset.z;

			tr.position = Vector3.SmoothDamp(tr.position, pos, ref velocity, 6f*Time.deltaTime);
		}
	}


	public void OnThemeChange()
	{
		gameCamera.backgroundColor = ThemeManager.Instance.themes[ThemeManager.Instance.themeId].gameCameraBackgroundColor;
	}

	public void OnGameInit ()
	{
		target = Car.Instance.tr;
		targetRB = Car.Instance.carRB;
		canFollow = true;

		cameraLocPos = gameCamera.transform.localPosition;
		gameCamera.transform.localPosition = cameraLocPos;
		targetDistanceZ = -40f;
		cameraLocPos = new Vector3(cameraLocPos.x, cameraLocPos.y, targetDistanceZ);
		gameCamera.transform.localPosition = cameraLocPos;

		cameraOffsetTarget = cameraOffsetInMenu;
		cameraOffset = cameraOffsetTarget;
 		changeCameraOffset = false;

		Vector3 pos = tr.position;
		pos.x = targetRB.position.x;
		pos += cameraOffset;
		pos.y = cameraOffset.y;
		pos.z = cameraOffset.z;
		tr.position = pos;
	}

	public void OnGameStart ()
	{
		target = Car.Instance.tr;
		targetRB = Car.Instance.carRB;
		canFollow = true;

		cameraOffsetTarget = cameraOffsetInGame;
		changeCameraOffset = true;
	}

	public void OnGameOver ()
	{
		canFollow = false;
		target = null;
	}
}
