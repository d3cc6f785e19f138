/*
 * Displays a hero as a 3D model inside a UI slot, with optional name, level and team-status labels
 * and an optional click handler. Set_3DHero builds the slot from unit data alone, while Set_Data
 * builds it from a saved hero. Each stores its inputs, spawns the model directly or after a
 * coroutine loads the prefab, and refreshes the labels. Start waits until the model exists,
 * activates it, moves the whole slot onto Layer and asks a hero-information parent to refresh.
 * LateUpdate re-applies that layer whenever the model's layer differs from it.
 */
using System.Collections;
using UnityEngine;

public class UIItem_Unit : MonoBehaviour
{
    public UILabel Text_Name;
    public UILabel Text_Level;
    public UILabel Text_State;
    private PlayData_Hero Current_Hero = null;

    /// <summary>
    /// The layer that the slot and its spawned model are kept on; Start and LateUpdate both enforce
    /// it.
    /// </summary>
    private int m_Layer = 8;

    public PlayData_Hero Data
    {
        get
        {
            return Current_Hero;
        }
    }

    public int Layer
    {
        get
        {
            return m_Layer;
        }

        set
        {
            m_Layer = value;
        }
    }

    public Data_Unit Data_Hero;
    public UIControl Parents_Control;
    public Delegate_SimpleMessage Select_Delegate = null;
    public Transform Hero_Transform;
    public GameObject Obj_Hero;
    public Unit MyUnit;
    public UIButton My_Button;

    public bool Is_ShowLevel_And_Name;
    public bool Is_ShowTeamStatus;
    public int World_Boss_Index = -1;

    /// <summary>
    /// Runs as a coroutine that polls every frame, because the model may still be loading when
    /// Start begins.
    /// </summary>
    private IEnumerator Start()
    {
        while (MyUnit == null)
        {
            yield return 0;
        }
        MyUnit.gameObject.SetActive(true);
        if (MyUnit.gameObject.layer != Layer)
        {
            Util.SetLayerRecursively(gameObject, Layer);
        }
        
        // Only a hero-information parent is told to refresh once the model is ready.
        if (Parents_Control is UIControl_HeroInformation)
        {
            ((UIControl_HeroInformation)Parents_Control).Update_UI();
        }
    }

    void LateUpdate()
    {
        if (MyUnit == null)
            return;
        if (MyUnit.gameObject.layer != Layer)
        {
            Util.SetLayerRecursively(gameObject, Layer);
        }
    }

    /// <summary>
    /// Leaves Current_Hero null, so both show flags must stay false here, because UpdateUI reads
    /// Current_Hero's fields when they are set.
    /// </summary>
    public void Set_3DHero(UIControl parents, Data_Unit data, float fScale, bool isShowLevel_and_Name = false, bool isShowTeamStatus = false, bool isShowGrade = false, Delegate_SimpleMessage selectDelegate = null)
    {
        My_Button = GetComponent<UIButton>();
        Parents_Control = parents;
        Current_Hero = null;
        Data_Hero = data;
        Select_Delegate = selectDelegate;
        if (Select_Delegate == null)
        {
            // Without a select delegate, the collider is switched off and the button disabled
            // further down, so the slot cannot be clicked.
            My_Button.GetComponent<BoxCollider>().enabled = false;
        }
        Is_ShowLevel_And_Name = isShowLevel_and_Name;
        Is_ShowTeamStatus = isShowTeamStatus;
        // Multiplies rather than assigns, so each call compounds onto the anchor's current scale.
        Hero_Transform.localScale *= fScale;
        Debug.Log("Data_Hero.Prefab_Index : " + Data_Hero.Prefab_Index);
        // A null entry means the prefab is not loaded yet, so it is loaded through a coroutine and
        // the model is spawned afterwards; otherwise the model is spawned now.
        if (Manager_ResourceUnit.Instance.List_Prefab_Units[Data_Hero.Prefab_Index] == null)
        {
            StartCoroutine(LoadUnit_Porcess());
        }
        else
        {
            LoadUnit();
        }
        BoxCollider b2d = GetComponent<BoxCollider>();
        b2d.size = new Vector3(100, 100);
        if (Select_Delegate == null)
        {
            My_Button.isEnabled = false;
        }
        UpdateUI();
    }

    /// <summary>
    /// Works like Set_3DHero but from a saved hero, whose level, upgrade counts and team flags feed
    /// the model's battle data and the labels.
    /// </summary>
    public void Set_Data(UIControl parents, PlayData_Hero saveHero, float fScale, bool isShowLevel_and_Name = false, bool isShowTeamStatus = false, bool isShowGrade = false, Delegate_SimpleMessage selectDelegate = null) {
        My_Button = GetComponent<UIButton>();
        Parents_Control = parents;
        Current_Hero = saveHero;
        Select_Delegate = selectDelegate;
        Data_Hero = saveHero.Data;
        if (Select_Delegate == null)
        {
            My_Button.GetComponent<BoxCollider>().enabled = false;
        }
        Is_ShowLevel_And_Name = isShowLevel_and_Name;
        Is_ShowTeamStatus = isShowTeamStatus;
        Hero_Transform.localScale *= fScale;

        if (Current_Hero != null)
        {
            if (Manager_ResourceUnit.Instance.List_Prefab_Units[Data_Hero.Prefab_Index] == null)
            {
                StartCoroutine(LoadUnit_Porcess());
            }
            else
            {
                LoadUnit();
            }

            if (Select_Delegate == null)
            {
                My_Button.isEnabled = false;
            }
        }
        UpdateUI();
    }

    /// <summary>
    /// Spawns the model at the anchor, parents it there, and resets its local position and scale,
    /// with a turn of −15 degrees around the vertical axis.
    /// </summary>
    private void LoadUnit()
    {
        MyUnit = Instantiate(Manager_ResourceUnit.Instance.List_Prefab_Units[Data_Hero.Prefab_Index], Hero_Transform.position, Quaternion.identity) as Unit;
        MyUnit.UnitType = Stage_Unit_Type.UI_Hero;
        MyUnit.transform.parent = Hero_Transform;
        MyUnit.transform.localPosition = Vector3.zero;
        MyUnit.transform.localRotation = Quaternion.Euler(0,-15f,0);
        MyUnit.transform.localScale = Vector3.one;
        // Only with a saved hero are the level and upgrade counts copied into the model's battle
        // data.
        if (Current_Hero != null)
        {
            MyUnit.PlayData = Current_Hero;
            MyUnit.BattleData.Hero_Index = MyUnit.Data_Index;
            MyUnit.BattleData.Force = Current_Hero.Force_Count;
            MyUnit.BattleData.Super_Force = Current_Hero.Special_Force_Count;
            MyUnit.BattleData.Level = Current_Hero.Hero_Level;
        }
        // For units whose Hero_Index is 8000 or more, every Control_Effect under the model is
        // deactivated.
        if (Data_Hero.Hero_Index >= 8000)
        {
            Control_Effect[] list = MyUnit.transform.GetComponentsInChildren<Control_Effect>();
            for (int i = 0; i < list.Length; i++)
            {
                list[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Waits for the resource manager's load coroutine for this prefab index to finish before
    /// spawning.
    /// </summary>
    private IEnumerator LoadUnit_Porcess()
    {
        yield return StartCoroutine(Manager_ResourceUnit.Instance.LoadUnit_Porcess(Data_Hero.Prefab_Index));

        LoadUnit();
    }

    /// <summary>
    /// Passes this slot to the select delegate; nothing happens if none was given.
    /// </summary>
    public void OnClick_Hero()
    {
        Debug.LogWarning("OnClick_Hero : " + Select_Delegate);
        if (Select_Delegate != null)
        {
            Select_Delegate(this);
        }
    }

    /// <summary>
    /// Fills the labels according to the show flags; hidden labels are set to empty text.
    /// </summary>
    public void UpdateUI()
    {
        if (Is_ShowLevel_And_Name)
        {
            Text_Level.text = string.Format("Lv.{0}", Current_Hero.Hero_Level);
            if (Current_Hero.Force_Count > 0)
            {
                // An upgrade count of grade + 1 or more reads as +Max. For example, grade 2 with 3
                // upgrades shows "+Max name", and with 2 upgrades shows "+2 name".
                if (Current_Hero.Force_Count >= (Data_Hero.Grade + 1))
                {
                    Text_Name.text = string.Format("+Max {1}", Current_Hero.Force_Count, Document.Get_HashText_Name(Data_Hero));
                }
                else
                {
                    Text_Name.text = string.Format("+{0} {1}", Current_Hero.Force_Count, Document.Get_HashText_Name(Data_Hero));
                }
            }
            else
            {
                Text_Name.text = string.Format("{0}", Document.Get_HashText_Name(Data_Hero));
            }
        }
        else
        {
            Text_Level.text = string.Empty;
            Text_Name.text = string.Empty;
        }

        // Team membership takes priority over the new flag, and the waiting text is the fallback.
        if (Is_ShowTeamStatus)
        {
            if (Current_Hero.IsTeamSetting)
            {
                Text_State.text = TranslateMessage.Write(Message_Translate.표시_파티참가중);
            }
            else if(Current_Hero.IsNew)
            {
                // [FFFF00] and [FFFFFF] are NGUI colour tags that turn the [New] tag yellow and
                // then switch back to white.
                Text_State.text = "[FFFF00][New][FFFFFF]";
            }
            else
            {
                Text_State.text = TranslateMessage.Write(Message_Translate.표시_대기중);
            }
        }
        else
        {
            Text_State.text = string.Empty;
        }
    }
}
