/*
 * Hides the title and description labels as soon as the object wakes.
 */
using UnityEngine;

public class Control_GameTip : MonoBehaviour {

	public UILabel Title;
	public UILabel Description;

	void Awake ()
	{
		this.Title.gameObject.SetActive (false);
		this.Description.gameObject.SetActive (false);
	}
}
