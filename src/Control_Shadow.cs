/*
 * In Battle or Test_Effect, keeps the shadow at height 0.01 over its x and z; otherwise resets it
 * to its local origin with a fixed rotation.
 */
using UnityEngine;

public class Control_Shadow : MonoBehaviour {

	
	void LateUpdate () {
        if (Manager_Game.Instance.State == Game_State.Battle || Manager_Game.Instance.State == Game_State.Test_Effect)
        {
            transform.position = new Vector3(transform.position.x, 0.01f, transform.position.z);
        }
        else {
            transform.localPosition = new Vector3(0, 0, 0);
            transform.rotation = Quaternion.Euler (-15f, 180f, 0f);
        }
	}
}
