/*
 * Drives the party screen: it shows the current team's hero slots, the hero inventory list and one
 * info panel per slot, and lets the player move a selected hero into a team slot or switch the
 * active team. OnPanel_Enter calls Init, which reads the current team index, builds the slot items
 * through Create_Hero and the list through PartyView, and then UpdateUI refreshes the labels and
 * slot arrows. Set_PartyUnit starts a placement mode by storing Current_SelectedHero; a slot click
 * in Show_TeamHero then sends Set_TeamHero, and Result_Network rebuilds the slots once the server
 * answers. nNetworkStatus sums the message IDs of pending requests, so a new team-hero request is
 * refused while one is outstanding.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIPopup_Contents_Party : UIPopup_Contents
{
    public UIControl_PartyView_Scroll PartyView { get { return Manager_MainMenu.Instance.Party_View; } }
    public UILabel Text_TeamCount = null;
    public Transform[] TeamPositions;
    PlayData_Hero Current_SelectedHero = null;
    public GameObject[] Hero_Obj;
    public GameObject[] Team_HeroFaceObjs = new GameObject[4];
    public UISprite[] Spr_SetTeamArrow = new UISprite[4];
    public int nCurrentTeamPositoin = -1;
    public bool IsCreateHero = false;
    public Transform[] Hero_Transform = new Transform[4];
    public UI_HeroInfo[] Hero_Infomations = new UI_HeroInfo[4];
    public UIItem_Unit[] Hero_Items;
    public UIPopup_Contents Popup;
    public UISprite[] Hero_SprBG = new UISprite[4];
    public UILabel[] Text_HeroInfo = new UILabel[4];
    public bool IsReadyToSetParty = false;
    public bool IsUpdate;

    public float Test_Scroll = 0.8f;
    public int Prev_Selected_Team = -1;
    public UIPopupList PopupList;
    int nNetworkStatus;

    /// <summary>
    /// Single instance: Awake destroys the GameObject of any later copy, and in this class the
    /// reference is only ever assigned, never cleared.
    /// </summary>
    static UIPopup_Contents_Party m_this = null;
    public static UIPopup_Contents_Party Instance
    {
        get { return m_this; }
    }
    public void OnClick_TeamSelect(UIMessage msg)
    {
    }
    protected override void Awake()
    {
        base.Awake();

        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        m_this = this;
    }

    void Start()
    {
        IsUpdate = false;
    }

    void OnEnable()
    {
        // Serialized data can hold a shorter array, so four slots are restored each time the panel
        // is enabled.
        if (Team_HeroFaceObjs.Length < 4)
        {
            Team_HeroFaceObjs = new GameObject[4];
        }
    }

      public void OnClick_ExpandHeroInventory()
    {
        Manager_Popup.Instance.Show_ShopPopup(1);
    }

    public void Show_ScrollList(bool isShow)
    {
        UnityEngine.Debug.LogWarning("Show_ScrollList : " + isShow);
        this.Show_OtherObjects(isShow);
    }

    public override void OnPanel_Enter()
    {
        base.OnPanel_Enter();

        UnityEngine.Debug.Log("Prev_Selected_Team : " + Prev_Selected_Team);

        Init();

        // Runs after Init, so every set-team arrow ends up hidden whatever UpdateUI chose.
        for(int i=0;i<Spr_SetTeamArrow.Length;i++)
          Spr_SetTeamArrow[i].gameObject.SetActive(false);
    }

    /// <summary>
    /// 파티 초기화.
    /// </summary>
    void Init()
    {
        // Prev_Selected_Team is set before the popup value, so if setting the value raises
        // OnChange_Value, the index matches and no team-change request is sent. PopupList.items
        // must be ordered like the team indices.
        Prev_Selected_Team = Document.PlayingData.Current_Team_Index;
        this.PopupList.value = PopupList.items[Prev_Selected_Team];

        // Slot items from an earlier visit are destroyed first, so Create_Hero does not add a
        // second item under each slot transform.
        if (IsCreateHero)
            Release_Hero();

        Create_Hero();

        PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Party_List, true);

        UpdateUI();
    }

    void UpdateUI()
    {
        // Shows inventory fill against the limit, e.g. 12 heroes with a limit of 30 gives "12/30".
        Text_TeamCount.text = string.Format("{0}/{1}", Document.PlayingData.List_Inventory_Hero.Count, Document.PlayingData.Max_HeroInventoryCount);

        // A selected hero means placement mode: the title becomes cancel and arrows appear on the
        // slots the hero could move into.
        if (Current_SelectedHero != null)
        {
            Label_Title.text = TranslateMessage.Write(Message_Translate.Info_Cancel);

            // Stays -1 when the selected hero is not in the current team, so every arrow is shown;
            // otherwise the hero's own slot is skipped, e.g. a hero at slot 2 shows arrows 0, 1
            // and 3.
            nCurrentTeamPositoin = -1;
            for (int i = 0; i < Document.PlayingData.Current_Team.List_HeroID.Count; i++)
            {
                if (Current_SelectedHero.ID == Document.PlayingData.Current_Team.List_HeroID[i])
                {
                    nCurrentTeamPositoin = i;
                    break;
                }
            }

            for (int i = 0; i < Spr_SetTeamArrow.Length; i++)
            {
              if (nCurrentTeamPositoin == i)
                continue;

              Spr_SetTeamArrow[i].gameObject.SetActive(true);
            }
        }
        else
        {
            Label_Title.text = TranslateMessage.Write(Message_Translate.Info_HeroInfo);
            for (int i = 0; i < Spr_SetTeamArrow.Length; i++)
              Spr_SetTeamArrow[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < Hero_Infomations.Length; i++)
        {
            Hero_Infomations[i].Update_UI();
        }
    }

    void Create_Hero()
    {
        Hero_Obj        = new GameObject[4];
        // Sized to the team list, one entry per slot; empty slots leave a null entry, which
        // Release_Hero skips.
        Hero_Items      = new UIItem_Unit[Document.PlayingData.Current_Team.List_HeroID.Count];

        for (int i = 0; i < Document.PlayingData.Current_Team.List_HeroID.Count; i++)
        {
            Debug.Log(i);

            // -1 marks an empty slot; its info panel is initialised with null instead of a hero.
            if (Document.PlayingData.Current_Team.List_HeroID[i] != -1)
            {

                PlayData_Hero Hero      = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[i]);
                int nHeroIndex          = Hero.Hero_Index;

                // Each item is parented under the main menu's slot transform of the same index,
                // not under this panel.
                Hero_Transform[i] = Manager_MainMenu.Instance.Hero_Transform[i];
                GameObject obj          = NGUITools.AddChild(Hero_Transform[i].gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
                Hero_Items[i]           = obj.GetComponent<UIItem_Unit>();
                
                Hero_Items[i].Set_Data(this, Hero, 1.0f, true);
                Hero_Infomations[i].Init(Hero);

                // Centres the item's HeroTransform2D_00 child on its slot.
                Transform tr = Util.Find_ChildObject(Hero_Items[i].transform, "HeroTransform2D_00").transform;
                tr.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                Hero_Infomations[i].Init(null);
            }
        }

        IsCreateHero = true;
    }

    public void Release_Hero()
    {
        // The arrays keep the destroyed references until Create_Hero allocates new ones; clearing
        // IsCreateHero tells Init and Reset not to release again.
        for (int i = 0; i < Hero_Items.Length; i++)
        {
            if (Hero_Items[i] != null)
                Destroy(Hero_Items[i].gameObject);
        }

        for (int i = 0; i < Hero_Obj.Length; i++)
        {
            if (Hero_Obj[i] != null)
                Destroy(Hero_Obj[i]);
        }

        IsCreateHero = false;
    }

    void Remove_LeftObjs()
    {
        // Each destroyed slot is set to null, so a second call logs it as null instead of
        // destroying it again.
        for (int i = 0; i < Team_HeroFaceObjs.Length; i++)
        {
            if (Team_HeroFaceObjs[i] != null)
            {
                Debug.Log("Remove Team_HeroFaceObjs[i] : " + i);

                Destroy(Team_HeroFaceObjs[i]);
                Team_HeroFaceObjs[i] = null;
            }
            else
            {
                Debug.Log("Remove Team_HeroFaceObjs[i] : " + i + " is null");
            }
        }
    }

    /// <summary>
    /// Rebuilds only the slot items and labels; unlike Init it leaves the popup's team value and
    /// the inventory list alone.
    /// </summary>
    public void Reset()
    {
        if (IsCreateHero)
            Release_Hero();

        Create_Hero();
        UpdateUI();
    }

    public override void OnPanel_Exit()
    {
        base.OnPanel_Exit();

      // Leaving the screen clears IsNew on every hero in the inventory.
      for (int i = 0; i < Document.PlayingData.List_Inventory_Hero.Count; i++)
      {
        Document.PlayingData.List_Inventory_Hero[i].IsNew = false;
      }

        Release_Hero();
        Show_OtherObjects(false);

        PartyView.Release_HeroList();
    }
   
    /// <summary>
    /// 파티 화면에 보이는 캐릭터와 버튼 출력.
    /// </summary>
    void Show_OtherObjects(bool isShow)
    {
        // Turns this panel's own GameObject on or off together with the inventory list, then
        // refreshes labels and arrows.
        base.gameObject.SetActive(isShow);

        if (isShow)
            PartyView.Show_HeroList();
        else
            PartyView.Hide_HeroList();
        UpdateUI();
    }

    /// <summary>
    /// Popup 에서 Back 되었을때 호출되는 메서드.
    /// </summary>
    public void PopupBack(UIPopup popup)
    {
        // IsUpdate is set by Show_ForcePopup; the inventory list is rebuilt once on return and the
        // flag is cleared.
        if (IsUpdate == true)
        {
            PartyView.Create_HeroList(this, UIScrollItem_Unit_ViewType.Party_List, true);
            IsUpdate = false;
        }

        Show_OtherObjects(true);
    }

    public void OnMessage_Back(UIPopup popup)
    {
        OnPanel_Exit();
    }


    /// <summary>
    /// 팀원 캐릭터 클릭 이벤트.
    /// </summary>
    public void Show_TeamHero(int nIndex)
    {
        UnityEngine.Debug.LogWarning("OnClick_TeamHero : " + nIndex);

        SaveData Save = Document.Instance.m_SaveData;

        // With a hero selected, a slot click is a placement: another slot sends the request and
        // the hero's own slot cancels the selection. Without one, a filled slot opens that hero's
        // info popup and hides this panel until PopupBack.
        if (Current_SelectedHero != null)
        {
            if (Current_SelectedHero.Current_Team_Position != nIndex)
            {
                Set_TeamHero(nIndex);
                Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_001_PUSHOK);
            }
            else
            {
                Current_SelectedHero = null;
                Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_002_PUSHNO);
                UpdateUI();
            }
        }
        else
        {
            if (Document.PlayingData.Current_Team.List_HeroID.Count < nIndex)
            {
               UnityEngine.Debug.LogWarning("모자라");
                return;
            }

            // -1 is an empty slot, so there is no hero to show.
            if (Document.PlayingData.Current_Team.List_HeroID[nIndex] == -1)
            {
                UnityEngine.Debug.LogWarning("빈 자리야");
                return;
            }
            PlayData_Hero hero = Document.PlayingData.Get_MYHero(Document.PlayingData.Current_Team.List_HeroID[nIndex]);
            // PopupBack runs when the popup goes back, and the created popup is kept in Popup for
            // Show_ForcePopup and Refresh_PartyView_SelectedHero.
            Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.UnitInfo, this, hero, PopupBack, null, out Popup);
            Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_003_POPUPOPEN);
            Show_OtherObjects(false);
        }
    }

    public void OnClick_TeamHero(UIMessage msg)
    {
        Show_TeamHero(msg.Value);
    }

    public override void OnClick_Close()
    {
        // In placement mode the close button only cancels the selection; the panel closes on the
        // next press.
        if (Current_SelectedHero != null)
          Release_PartyUnit();
        else
            base.OnClick_Close();
    }

    /// <summary>
    /// 파티에서 강화화면으로 갔다 돌아왔을때 이전에 강화버튼을 눌렀다면 강화 UI 강제 출력.
    /// </summary>
    public void Show_ForcePopup()
    {
        if (Popup != null)
        {
            // Only a unit info popup can be forced open; IsUpdate makes PopupBack rebuild the
            // inventory list later.
            if (Popup is UIPopup_Contents_Unit_Info)
            {
                (Popup as UIPopup_Contents_Unit_Info).Show_ForcePopup();
                IsUpdate = true;
            }
        }
    }

    public void Refresh_PartyView_SelectedHero(PlayData_Hero selectedHero)
    {
      UnityEngine.Debug.LogWarning("Refresh_PartyView_SelectedHero : " + (Popup != null ? Popup.name : "null"));

      // An open popup is closed and replaced; the new one gets Parents_Control rather than this
      // panel as its parent.
      if (Popup != null)
        Popup.OnClick_Close();

      Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.UnitInfo, Parents_Control, selectedHero, PopupBack, null, out Popup);
      Show_OtherObjects(false);

      PartyView.Release_HeroList();
    }


    /// <summary>
    /// 팀에 캐릭터 세팅.
    /// </summary>
    public void OnClick_SetTeamHero(UIMessage msg)
    {
        UnityEngine.Debug.Log("OnClick_SetTeamHero");
        UnityEngine.Debug.Log(msg.Value);
    }


    public void Set_TeamHero(int nIndex)
    {
      // One request at a time: nNetworkStatus stays above zero until Result_Network subtracts the
      // ID added here. Current_SelectedHero must be set, as Show_TeamHero checks before calling.
      if (nNetworkStatus > 0)
        return;

      nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Set_TeamHero, Result_Network,
          Document.PlayingData.Current_HeroTeamIndex, Current_SelectedHero.ID, nIndex); 
    }



    public void OnChange_Value()
    {

      // The team index is the position of the chosen text in PopupList.items, e.g. choosing the
      // third item gives 2 and sends the ID of List_HeroTeams[2] if it differs from
      // Prev_Selected_Team. Unlike Set_TeamHero, no pending-request check is made here.
      int selectTeamIndex = PopupList.items.IndexOf(PopupList.value);
      UnityEngine.Debug.Log("OnChange_Value : " + selectTeamIndex);

      if (Prev_Selected_Team != selectTeamIndex)
      {
        UnityEngine.Debug.Log("팀이 바뀌었습니다. " + Document.PlayingData.List_HeroTeams[selectTeamIndex].ID);
        nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Set_Team_Select, Result_Network, Document.PlayingData.List_HeroTeams[selectTeamIndex].ID);
      }
    }
    
    public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)
    {
      // Only OK results change the screen; any other code just releases the pending count below.
      switch (error)
      {
        case ResultCode.OK:
          switch (msg)
          {
              case Network_Message_Type.Set_TeamHero :
                  // Placement is done: the selection is cleared, then the slot items are rebuilt
                  // for the updated team.
                  Release_PartyUnit();
                  Reset();
                  break;

            case Network_Message_Type.Set_Team_Select:
            // Init rereads the now current team index, so Prev_Selected_Team follows the server's
            // choice.
            PartyView.Release_HeroList();
            Init();
            break;
          }
        break;
        default: break;
      }

      // Subtracting the ID undoes the addition made when the request was sent, for failures as
      // well, bringing the counter back to zero.
      nNetworkStatus -= nMessageID;
    }

    /// <summary>
    /// 파티 캐릭터 초기화.
    /// </summary>
    public void Set_PartyUnit(PlayData_Hero hero)
    {
        // UpdateUI runs inside Show_OtherObjects and again at the end of this method.
        IsReadyToSetParty = true;
        UnityEngine.Debug.LogWarning("Set_PartyUnit()!!!!!!!!!!!!!!!");
        Current_SelectedHero = hero;
        PartyView.Create_HeroList(this,UIScrollItem_Unit_ViewType.Party_List, true);

        Show_OtherObjects(true);

        UpdateUI();
    }

    public void Release_PartyUnit()
    {
        UnityEngine.Debug.Log("Release_PartyUnit()");

        // With the selection cleared, the closing UpdateUI deactivates all arrows, including the
        // ones activated just before it.
        Current_SelectedHero = null;

        PartyView.Show_HeroList();
        PartyView.Refresh_PartyViewList();

        for (int i = 0; i < Spr_SetTeamArrow.Length; i++)
          Spr_SetTeamArrow[i].gameObject.SetActive(true);

        UpdateUI();
    }
}
