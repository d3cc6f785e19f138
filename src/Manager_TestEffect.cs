/*
 * Sets up an effect test scene. Start loads MP data, switches the game to the Test_Effect state,
 * points the main camera's follow script at the first Unit found, and adds a Control_TestEffect to
 * every Unit while laying them out on a grid. Instance refers to the most recently awakened copy.
 */
using UnityEngine;

public class Manager_TestEffect : MonoBehaviour {
    public RuntimeAnimatorController Avatar_Controller;

    public bool Apply_AvatarController = false;
    //------------------------------------------------------------------------------------//
    private static Manager_TestEffect m_this = null;
    public static Manager_TestEffect Instance
    {
        get
        {
            return m_this;
        }
    }
    //------------------------------------------------------------------------------------//
    void Awake()
    {
        m_this = this;
    }
    //------------------------------------------------------------------------------------//
    void Start()
    {
        DB.Instance.Load_MPData();
        Manager_Game.Set_State(Game_State.Test_Effect);
        Unit[] units = GameObject.FindObjectsOfType<Unit>();
        if( units.Length > 0 )
        {
            FollowTrackingCameraSimple cameraControler = Camera.main.GetComponent<FollowTrackingCameraSimple>();
            cameraControler.Target = units[0].transform;
        }

        for (int i = 0; i < units.Length; i++)
        {
            Control_TestEffect effect = units[i].gameObject.AddComponent<Control_TestEffect>();
            effect.unit = units[i];
            // Places twelve units per row, 2 apart; e.g. i = 13 gives nX 1 and nZ 1, so that unit
            // lands at (2, 0, 2).
            int nX = i % 12;
            int nZ = i / 12;
            effect.transform.position = new Vector3( nX*2, 0, nZ*2);
        }
    }
    //------------------------------------------------------------------------------------//
}
