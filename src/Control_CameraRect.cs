using UnityEngine;

/// <summary>
/// On enable, fits this camera's viewport to the screen area between four UI corner markers.
/// </summary>
public class Control_CameraRect : MonoBehaviour {

	public GameObject LT;
	public GameObject RT;
	public GameObject LB;
	public GameObject RB;

	void OnEnable ()
	{
		Camera Camera = this.GetComponent <Camera> ();
		Debug.Log (Camera.pixelRect);
		Debug.Log("LT : " + Manager_Stage.Instance.UICamera.WorldToScreenPoint(LT.transform.position));
		Debug.Log("RT : " + Manager_Stage.Instance.UICamera.WorldToScreenPoint(RT.transform.position));
		Debug.Log("LB : " + Manager_Stage.Instance.UICamera.WorldToScreenPoint(LB.transform.position));
		Debug.Log("RB : " + Manager_Stage.Instance.UICamera.WorldToScreenPoint(RB.transform.position));

		// Screen y grows upward and the pixel Rect starts at the bottom-left, so LB's y is
		// the Rect's y. Width is RT.x - LT.x and height is LT.y - LB.y.
		Rect rect = new Rect(   Manager_Stage.Instance.UICamera.WorldToScreenPoint(LT.transform.position).x,
			Manager_Stage.Instance.UICamera.WorldToScreenPoint(LB.transform.position).y,
			Manager_Stage.Instance.UICamera.WorldToScreenPoint(RT.transform.position).x - Manager_Stage.Instance.UICamera.WorldToScreenPoint(LT.transform.position).x,
			Manager_Stage.Instance.UICamera.WorldToScreenPoint(LT.transform.position).y - Manager_Stage.Instance.UICamera.WorldToScreenPoint(LB.transform.position).y);
		Debug.Log(rect);
		Camera.pixelRect = rect;
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.V)) {
			Camera Camera = this.GetComponent <Camera> ();
			Debug.Log (Camera.pixelRect);
		}
	}
}
