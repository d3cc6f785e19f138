using UnityEngine;

public class Control_Navigation : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		// Hidden and made a trigger so the map area receives touches without showing or physically
		// blocking units.
		renderer.enabled = false;
		collider.isTrigger = true;
		tag = "TouchMap";
	}

}
