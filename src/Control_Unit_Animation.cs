using UnityEngine;


/// <summary>
/// Awake and Update are empty, so this component adds no behavior.
/// </summary>
public class Control_Unit_Animation : MonoBehaviour {

    void Awake()
    {
    }
   

	// Update is called once per frame
	void Update () {


      
	}
}
