/*
 * Sizes the attached orthographic camera from the screen aspect and records the size before and
 * after. For example, 1920x1080 gives 1080 / 9 * 16 / 1920 = 1. The component then disables
 * itself.
 */
using UnityEngine;

public class Camera_Scale : MonoBehaviour 
{
	public float prev_orthographicSize;
	public float orthographicSize;

	private void Awake()
	{
		Camera cam = GetComponent<Camera>();

		prev_orthographicSize = cam.orthographicSize;
		
		float widthScale = 1280f / Screen.width;
		float heightScale = 720f / Screen.height;

		float scale = widthScale < heightScale? widthScale : heightScale;

		cam.orthographicSize = Screen.height / 9f * 16f / Screen.width;

		this.enabled = false;

		orthographicSize = cam.orthographicSize;
	}
}
