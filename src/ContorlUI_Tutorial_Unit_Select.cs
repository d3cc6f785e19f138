/*
 * Runs a tutorial screen where the player picks two heroes from four bottom candidates to fill the
 * two middle top slots, then confirms the picks with the server. Init resets the selection and
 * spawns the unit models. OnClick_SelectHero toggles picks and respawns the top models through
 * Update_Top_Units. OnClick_Setting_OK opens a yes/no popup whose yes path runs Wait_Network. The
 * nNetworkStatus counter, shared by the click handlers, Wait_Network and Result_Network, blocks
 * further picks while a request is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ContorlUI_Tutorial_Unit_Select : MonoBehaviour
{
    public Transform[] Hero_Top_Transforms;
    public Transform[] Hero_Bottom_Transforms;

    public UILabel[] Top_HeroNames;         
    public UILabel[] Bottom_HeroNames;             

    public UIButton[] Btn_Hero_Select;      
    public UISprite[] Spr_Hero_Selected;    
    public UIButton Btn_OK;

    /// <summary>
    /// Holds two entries once Init runs, one per editable top slot; -1 means empty, and any other
    /// value indexes BottomHeroIndexes, Bottom_HeroNames and Spr_Hero_Selected.
    /// </summary>
    public List<int> List_Selected_HeroIndexes = new List<int>();
    
    /// <summary>
    /// Set only after the server accepts the choice, just before the object destroys itself.
    /// </summary>
    public bool IsDone = false;
                           
    public GameObject[] Obj_Top_Heroes = new GameObject[4];
    public Data_Unit[] Data_Top_Heroes = new Data_Unit[4];

    /// <summary>
    /// Unit data indexes for the four top slots; slots 0 and 3 start filled, slots 1 and 2 are
    /// written by OnClick_SelectHero, and -1 leaves a slot empty.
    /// </summary>
    public int[] TopHeroIndexes = new int[] { 400, -1, -1, 410 };
    public int[] BottomHeroIndexes = new int[] { 480, 150, 40, 0 };

    /// <summary>
    /// Pending request counter: raised by the value Send_NetworkMessage returns and lowered in
    /// Result_Network; while it is nonzero, both click handlers do nothing.
    /// </summary>
    private int nNetworkStatus = 0;
    private ResultCode NetworkResult = ResultCode.OK;

	public void Init()
    {
        List_Selected_HeroIndexes.Clear();
        Btn_OK.mText = "결 정";
        Btn_OK.isEnabled = false;
        // Two -1 entries make both editable slots empty, so OK stays disabled until both are
        // filled.
        List_Selected_HeroIndexes.Add(-1);
        List_Selected_HeroIndexes.Add(-1);
        
        for (int i = 0; i < 4; i++)
        {
            Spr_Hero_Selected[i].gameObject.SetActive(false);
        }

        Update_Top_Units();
        Update_Bottom_Units();
    }
    //-----------------------------------//
    private void Update_Top_Units()
    {
        // Compares each slot's wanted index with the Hero_Index of the data it last spawned, so
        // unchanged slots keep their model and only changed or cleared slots are destroyed and
        // rebuilt.
        for (int i = 0; i < TopHeroIndexes.Length; i++)
        {
            if (TopHeroIndexes[i] == -1)
            {
                if (Obj_Top_Heroes[i] != null)
                {
                    GameObject.DestroyImmediate(Obj_Top_Heroes[i]);
                    // A fresh Data_Unit makes the next index put in this slot compare as
                    // different, so a new model is spawned.
                    Data_Top_Heroes[i] = new Data_Unit();
                }
                continue;
            }

            if (Obj_Top_Heroes[i] != null)
            {
                if (TopHeroIndexes[i] != Data_Top_Heroes[i].Hero_Index)
                {
                    GameObject.DestroyImmediate(Obj_Top_Heroes[i]);
                }
            }
            if (TopHeroIndexes[i] != Data_Top_Heroes[i].Hero_Index)
            {
                Data_Top_Heroes[i] = Document.Data.Get_UnitData(TopHeroIndexes[i]);
                // Spawned at the anchor's world position, then parented and reset to local zero,
                // identity and unit scale so it sits exactly on the anchor and takes on its scale.
                Unit unit = UnityEngine.Object.Instantiate(Manager_ResourceUnit.Instance.List_Prefab_Units[Data_Top_Heroes[i].Prefab_Index], Hero_Top_Transforms[i].position, Quaternion.identity) as Unit;
                Obj_Top_Heroes[i] = unit.gameObject;
                unit.UnitType = Stage_Unit_Type.UI_Hero;
                unit.transform.parent        = Hero_Top_Transforms[i];
                unit.transform.localPosition = Vector3.zero;
                unit.transform.localRotation = Quaternion.identity;
                unit.transform.localScale    = Vector3.one;
                Util.SetLayerRecursively(unit.gameObject, 8);
            }
        }
    }
    //-----------------------------------//
    private void Update_Bottom_Units()
    {
        // Spawns one model per bottom candidate under the matching anchor, without checking for
        // earlier spawns.
        for (int i = 0; i < BottomHeroIndexes.Length; i++)
        {
            Data_Unit data_unit = Document.Data.Get_UnitData(BottomHeroIndexes[i]);
            
            Unit unit = UnityEngine.Object.Instantiate(Manager_ResourceUnit.Instance.List_Prefab_Units[data_unit.Prefab_Index], Hero_Bottom_Transforms[i].position, Quaternion.identity) as Unit;
            unit.UnitType = Stage_Unit_Type.UI_Hero;
            unit.transform.parent        = Hero_Bottom_Transforms[i];
            unit.transform.localPosition = Vector3.zero;
            unit.transform.localRotation = Quaternion.identity;
            unit.transform.localScale    = Vector3.one;
            Util.SetLayerRecursively(unit.gameObject, 8);
        }
    }
    //-----------------------------------//
    public void OnClick_SelectHero(UIMessage msg)
    {
        // Clicks are ignored while the confirm request is pending.
        if (nNetworkStatus != 0)
            return;

        bool bFind = false;

        // msg.Value is a bottom candidate index; a value not yet in the list is a new pick,
        // otherwise the click removes that pick.
        if (List_Selected_HeroIndexes.IndexOf(msg.Value) == -1)
        { 
            // No empty slot is left, so the pick is refused and logged.
            if(List_Selected_HeroIndexes.IndexOf(-1) == -1)
            {
                Debug.LogWarning("꽉참");
                return;
            }
            for (int i = 0; i < List_Selected_HeroIndexes.Count; i++)
            {
                if (List_Selected_HeroIndexes[i] == -1)
                {
                    Debug.Log("빈곳은 : " + i);
                    List_Selected_HeroIndexes[i] = msg.Value;
                    // Selection slot i maps to top slot i + 1 because top slots 0 and 3 are fixed;
                    // e.g. with both slots empty, clicking candidate 2 stores 2 in slot 0 and sets
                    // TopHeroIndexes[1] to BottomHeroIndexes[2], which is 40 with the default
                    // values.
                    TopHeroIndexes[i + 1] = BottomHeroIndexes[msg.Value];
                    Top_HeroNames[i + 1].text = Bottom_HeroNames[msg.Value].text;
                    Spr_Hero_Selected[msg.Value].gameObject.SetActive(true);
                    bFind = true;
                    break;
                }
            }
            if (bFind == false)
                return;

            // OK is enabled only once both slots hold picks.
            if (List_Selected_HeroIndexes.IndexOf(-1) == -1)
            {
                Btn_OK.isEnabled = true;
            }
        }
        else
        {
            // Deselecting clears the same top slot the pick had filled and disables OK, since a
            // slot is now empty.
            int nIndex = List_Selected_HeroIndexes.IndexOf(msg.Value);
            Top_HeroNames[nIndex + 1].text = string.Empty;
            TopHeroIndexes[nIndex + 1] = -1;
            Spr_Hero_Selected[msg.Value].gameObject.SetActive(false);
            List_Selected_HeroIndexes[nIndex] = -1;
            Btn_OK.isEnabled = false;
        }

        Update_Top_Units();
    }

    public void OnClick_Setting_OK()
    {
        // Requires no pending request and both slots filled, the same state in which the OK button
        // is enabled.
        if( nNetworkStatus == 0 && List_Selected_HeroIndexes.IndexOf(-1) == -1)
        {
            Manager_Popup.Create_YesNo(Popup_Size.Small, Popup_Del_Yes, null, TranslateMessage.Write(Message_Translate.질답_용병모집) );
        }
    }

    private void Popup_Del_Yes(UIPopup popup)
    {
        StartCoroutine(Wait_Network());
    }

    // 개별 네트워크 함수는 여기에서 수행되고 결과를 처리한다.
    private IEnumerator Wait_Network()
    {
        // Sends the two picked candidate indexes; the loop then waits until Result_Network
        // subtracts the message ID and brings the counter back to zero.
        nNetworkStatus += Manager_Network.Send_NetworkMessage( Network_Message_Type.Set_First_Hero_select, Result_Network, List_Selected_HeroIndexes[0], List_Selected_HeroIndexes[1] );
        while( nNetworkStatus > 0 )
        {
            yield return 0;
        }
        // On any other result nothing changes, the counter is back at zero, and the player can
        // adjust the picks and confirm again.
        if( NetworkResult == ResultCode.OK )
        {
            // 완료 남기기.
            IsDone = true;
            Destroy(gameObject, 0.2f);
        }
    }
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
        Debug.Log( name + " Result_Network : " + msg.ToString() + ", " + error.ToString() + ", " + nMessageID.ToString() + ", " + objResultData );
        // The result is stored before the counter drops, so Wait_Network reads it as soon as its
        // loop ends.
        NetworkResult = error;
        nNetworkStatus -= nMessageID;
    }
}
