/*
 * Carries an object and an int, defaulting to -1, that click handlers read.
 */
using UnityEngine;

public class UIMessage : MonoBehaviour {
	
	public Object Data;
	public int Value = -1;
	
	public UIMessage This
	{
		get { return this; }
	}
}
