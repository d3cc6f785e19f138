/*
 * Places the camera relative to Target each frame at an eased height and distance, rotated by
 * Camera_Rotation and then shifted by an eased Offset. Start waits for the scene download, takes
 * the stage's camera target in battle, and calls Init, which moves the camera straight into place.
 * Zoom calls and the mouse wheel only change the wanted height and distance. LateUpdate clamps
 * those to their ranges and eases toward them, and also eases the rotation toward RotateTo.
 */
using UnityEngine;

public class FollowTrackingCameraSimple : MonoBehaviour
{
	public Vector3 Camera_Rotation = Vector3.zero;

	public Vector3 RotateTo = Vector3.zero;

	/// <summary>
	/// Rate at which Camera_Rotation eases toward RotateTo, multiplied by the frame time.
	/// </summary>
	private float RotationSpeed = 4f;

	public Transform Target;

	public ClearSight Control_ClearSight;

	public float height = 2.8f;

	public float distance = 9f;

	public float heightMin = 2.8f;

	public float heightMax = 5f;

	public float distanceMin = 9f;

	public float distanceMax = 20f;

	public float rotateSpeed = 1f;

	public float zoomStep = 30f;

	public float zoomSpeed = 5f;

	private float heightWanted;

	private float distanceWanted;

	public Vector3 Offset;

	public Vector3 OffsetTo;

	public float lastZoomValue;

	private Vector2 zoomTo;

	private Vector3 zoomResult;

	private Quaternion rotationResult;

	private Vector3 targetAdjustedPosition;

	public bool doRotate = false;

	public bool doZoom = false;

	private void Awake()
	{
		Control_ClearSight = GetComponent<ClearSight>();
		RotateTo = Camera_Rotation;
	}

	private global::System.Collections.IEnumerator Start()
	{
		// Polls every frame until the scene downloader reports it has loaded, when one exists.
		if (Manager_SceneDownloader.Instance != null)
		{
			while (!Manager_SceneDownloader.Instance.IsLoad)
			{
				yield return 0;
			}
		}
		if (Manager_Game.Instance.State == Game_State.Battle)
		{
			Target = Manager_Stage.Instance.CameraTarget.transform;
		}
		MapInfo info = Object.FindObjectOfType<MapInfo>();
		heightWanted = height;
		distanceWanted = distance;
		zoomResult = new Vector3(0f, height, 0f - distance);
		Init();
	}

	public void ZoomTo(float fHeight, float fDistance, float fZoomSpeed)
	{
		heightWanted = fHeight;
		distanceWanted = fDistance;
		zoomSpeed = fZoomSpeed;
	}

	public void ZoomIn(float val)
	{
		heightWanted -= zoomStep * val;
		distanceWanted -= zoomStep * val;
	}

	public void ZoomOut(float val)
	{
		heightWanted -= zoomStep * val;
		distanceWanted -= zoomStep * val;
	}

	public void Set_OffsetTo(Vector3 toOffset)
	{
		OffsetTo = toOffset;
	}

	public void Set_RotationTo(Vector3 eularAngle)
	{
		RotateTo = eularAngle;
	}

	public void Set_Camera(float hMin, float hMax, float dMin, float dMax)
	{
		heightMin = hMin;
		heightMax = hMax;
		distanceMin = dMin;
		distanceMax = dMax;
	}

	/// <summary>
	/// A value of 0 gives the minimum height and distance and 1 the maximum; with the defaults, 0.5
	/// gives height 3.9 and distance 14.5.
	/// </summary>
	public void SetZoom(float val)
	{
		lastZoomValue = val;
		heightWanted = Mathf.Lerp(heightMin, heightMax, val);
		distanceWanted = Mathf.Lerp(distanceMin, distanceMax, val);
	}

	private void LateUpdate()
	{
		float d = 0f;
		d = Manager_Stage.DeltaTime;
		if (Manager_SceneDownloader.Instance != null && !Manager_SceneDownloader.Instance.IsLoad)
		{
			return;
		}
		if (Manager_Stage.IsPause)
		{
			return;
		}
		if (Manager_Game.Instance.BattleType == Battle_Type.Colosseum || Manager_Game.Instance.BattleType == Battle_Type.Guild_Battle)
		{
			if (!Manager_Stage.Instance.IsStart)
			{
				return;
			}
		}
		if (!Target)
		{
			return;
		}
		if (Input.GetAxis("Mouse ScrollWheel") != 0f)
		{
			// Wheel input is scaled by -4, and a positive result goes to ZoomIn, which lowers the
			// wanted values by zoomStep times that amount.
			CameraZoomInOut(Input.GetAxis("Mouse ScrollWheel") * -4f);
		}
		if (RotateTo != Camera_Rotation)
		{
			Camera_Rotation = Quaternion.Lerp(Quaternion.Euler(Camera_Rotation), Quaternion.Euler(RotateTo), d * RotationSpeed).eulerAngles;
		}
		// Clamping here also limits values set by ZoomTo, SetZoom or the wheel.
		heightWanted = Mathf.Clamp(heightWanted, heightMin, heightMax);
		distanceWanted = Mathf.Clamp(distanceWanted, distanceMin, distanceMax);
		// Eases toward the wanted values: with zoomSpeed 5 and a 0.02 s frame, each step closes
		// 10% of the gap.
		height = Mathf.Lerp(height, heightWanted, d * zoomSpeed);
		distance = Mathf.Lerp(distance, distanceWanted, d * zoomSpeed);
		zoomResult = new Vector3(0f, height, distance);
		targetAdjustedPosition = zoomResult;
		base.transform.position = Target.position + Quaternion.Euler(Camera_Rotation) * targetAdjustedPosition;
		base.transform.LookAt(Target);
		Offset = Vector3.Lerp(Offset, OffsetTo, d * zoomSpeed * 2f);
		base.transform.position += Quaternion.Euler(Camera_Rotation) * Offset;
		if (Control_ClearSight != null)
		{
			// Passes ClearSight a distance 0.6 shorter than the camera's distance from the target.
			Control_ClearSight.DistanceToPlayer = distance - 0.6f;
		}
	}

	public void Init()
	{
		Debug.Log("Init!!!!!!!!!!!!!!!!!!!!!!!!! : " + Target);
		// Moves straight into place instead of easing, starting from a fixed zoom fraction, and
		// applies OffsetTo in full.
		SetZoom(0.1428636f);
		heightWanted = Mathf.Clamp(heightWanted, heightMin, heightMax);
		distanceWanted = Mathf.Clamp(distanceWanted, distanceMin, distanceMax);
		zoomResult = new Vector3(0f, heightWanted, distanceWanted);
		targetAdjustedPosition = zoomResult;
		base.transform.position = Target.position + Quaternion.Euler(Camera_Rotation) * targetAdjustedPosition;
		base.transform.LookAt(Target);
		base.transform.position += Quaternion.Euler(Camera_Rotation) * OffsetTo;
	}

	public bool CameraZoomInOut(float fValue)
	{
		if (0f < fValue)
		{
			ZoomIn(fValue);
		}
		else
		{
			ZoomOut(fValue);
		}
		return true;
	}
}
