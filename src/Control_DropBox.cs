/*
 * After 1.3 seconds, reports a drop box to the battle UI and spawns an effect at this object's
 * position.
 */
using UnityEngine;

public class Control_DropBox : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Invoke("Create_Effect", 1.3f);
    }

    void Create_Effect()
    {
        Manager_BattleUI.Instance.Add_DropBox();
        Manager_Effect.Create_Effect_Position(Effect_Type.Effect_063_드랍박스사라짐, transform.position);
    }
}
