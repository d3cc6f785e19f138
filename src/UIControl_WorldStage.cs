/*
 * Drives a world's stage map and its stage entry panel. Init binds ten stage toggles to stage data
 * and logs for the selected difficulty and world. Selecting a stage opens the panel, resets the
 * team and item choices, and lists the monsters read from that stage's resource file. Battle items
 * are tracked as bits in Bit_UseItem, and the gold left after their costs decides which item
 * buttons stay enabled. Start_Battle_Stage checks energy and inventory room before passing the
 * item bits on and starting the battle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class UIControl_WorldStage : UIControl
{
    public int World_Index = -1;

    public List<UIControl_StageItem_New> List_StageNewItems = new List<UIControl_StageItem_New>();

    public UIControl_Select_Team Control_SelectTeam;
    public UILabel Text_WorldTitle;
    public UILabel Text_WorldDescription;

    private Data_World DataWorld;

    public UIItem_Unit unitItem;

    public GameObject unitObj;

    /// <summary>
    /// Set when play is pressed and cleared again only when a start check fails; while set, stage
    /// selection and closing the panel are ignored.
    /// </summary>
    private bool isStarted = false;
    
    public List<UIScrollItem_Unit> List_StageMonsters = new List<UIScrollItem_Unit>();

    public UISprite Spr_Question;

    public UILabel Text_WorldStageCost;
    public UITexture Text_WorldStageCost_Icon;

    public GameObject Root_StageEnter;

    public UIGrid Table_HeroItem;
    public UILabel Text_StageName;

    #region Select Item
    public List<UIButton> List_Btn_Selection = new List<UIButton>();
    public List<UISprite> List_Spr_Selection = new List<UISprite>();

    /// <summary>
    /// Gold cost per item bit: bit 0 costs 1000, bit 1 costs 500 and bit 2 costs 800.
    /// </summary>
    int[] nCost = new int[] { 1000, 500, 800 };

    /// <summary>
    /// Bit i set means item i is chosen.
    /// </summary>
    int Bit_UseItem = 0;
    int nCurrentGold;

    #endregion

    void Awake()
    {
        // The eight monster slots are created only once, so the panel shows at most eight distinct
        // monsters.
        if (List_StageMonsters.Count == 0)
        {
            for (int i = 0; i < 8; i++)
            {
                GameObject obj = NGUITools.AddChild(Table_HeroItem.gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
                UIScrollItem_Unit item = obj.GetComponent<UIScrollItem_Unit>();
                
                List_StageMonsters.Add(item);

                obj.name = string.Format("Unit_ScrollItem_{0}_{1:00}", name, i);
            }

            Table_HeroItem.Reposition();
        }

        Root_StageEnter.gameObject.SetActive( false );
    }

    public void Init(int nWorldIndex)
    {
        World_Index = nWorldIndex;
        Spr_Question.gameObject.SetActive(false);

        // The list is rebuilt on every Init from children named Toggle_Stage_00 to
        // Toggle_Stage_09, so all ten must exist.
        List_StageNewItems.Clear();
        DataWorld = Document.Data.Find_World(World_Index);

        for (int i = 0; i < 10; i++)
        {
            List_StageNewItems.Add(Util.Find_ChildObject(transform, string.Format("Toggle_Stage_{0:00}", i)).GetComponent<UIControl_StageItem_New>());   
        }

        Text_WorldTitle.text = string.Format("[{0}] {1}", (Stage_Level)Document.PlayingData.Selected_Leveling, Document.Get_HashText_Name(DataWorld));
        Text_WorldDescription.text = Document.Get_HashText_Description(DataWorld);

        for (int i = 0; i < List_StageNewItems.Count; i++)
        {
            // 해당 스테이지 데이터
            Data_Stage stage = Document.Data.Find_Stage(Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, i);
            // 해당 스테이지 로그 데이터
            PlayData_StageLog stageLog = Document.PlayingData.Find_StageLog(Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, i);

            // Stages are looked up with Selected_Leveling and Selected_World from PlayingData, not
            // with World_Index.
            List_StageNewItems[i].Set_Data(this, stage, stageLog);

            // 물음표 셋팅
            if (Manager_Script.Instance.Have_Quest_Stage(Document.PlayingData.Selected_Leveling, Document.PlayingData.Selected_World, i))
            {
                // There is a single question sprite, so when several stages have a quest it ends
                // up on the last one, placed at a fixed offset inside it.
                Spr_Question.gameObject.SetActive(true);
                Spr_Question.transform.parent = List_StageNewItems[i].transform;
                Spr_Question.transform.localPosition = new Vector3(-37f, 40f, 0);
            }
        }
    }

    public void Set_Data()
    {

    }

    public void Set_CurrentStage(Data_Stage stage)
    {
        Root_StageEnter.gameObject.SetActive(true);

        // 파티 초기화
        Control_SelectTeam.Init();

        // Item choices are reset on every stage selection, and the preview gold starts from the
        // full balance.
        Bit_UseItem = 0;
        nCurrentGold = Document.PlayingData.Gold;

        Update_ItemUIs();

        // 스테이지 인덱스 설정
        Document.PlayingData.Selected_Stage = stage.Stage_Index;

        // Stage Cost Text, Icon 을 설정해 준다.
        Text_WorldStageCost.text = stage.Payment_Cost.ToString();
        Manager_Icon.Instance.Set_IconByRewardType(Text_WorldStageCost_Icon, Item_Type.Energy, -1, 50, 50);

        Text_StageName.text = TranslateMessage.Format(Message_Translate.표시_등장용병, Document.Get_HashText_Name(DataWorld), Document.PlayingData.Selected_Stage + 1);

        Text_WorldTitle.text = string.Format("[{0}] {1}", (Stage_Level)Document.PlayingData.Selected_Leveling, Document.Get_HashText_Name(DataWorld));

        // 등장 몬스터를 확인하기 위해 파일 데이터를 읽어옴
        // 1. 해당 파일을 읽어와서 몬스터 확인함.
        string fileName = string.Format("stagedata_{0:0000}", (Document.PlayingData.Selected_World * 1000) + (Document.PlayingData.Selected_Leveling * 100) + Document.PlayingData.Selected_Stage);

        // The file name packs world, difficulty and stage into one number; for example, world 2,
        // level 1, stage 3 gives 2103 and "stagedata_2103".
        List<int> startMonsters = new List<int>();

        Debug.Log("Load File Name : " + fileName);

        TextAsset ss = Resources.Load(fileName, typeof(TextAsset)) as TextAsset;
        // Resources.Load returns null for a missing file, so reading text throws if the stage file
        // isn't there.
        string[] commandSet = ss.text.Split('\n');

        // The first line is skipped, and so is the last piece after splitting, which is empty when
        // the file ends with a newline.
        for (int i = 0; i < commandSet.Length - 1; i++)
        {
            string _text = commandSet[i];

            if (i == 0) continue;

            string[] command = _text.Split('/');

            switch (command[0])
            {
                case "m":
                    // Monster lines begin with "m" and carry the unit ID in the fourth
                    // '/'-separated field; each ID is kept once, in first-seen order.
                    int mID = int.Parse(command[3]);


                    if (startMonsters.IndexOf(mID) == -1)
                        startMonsters.Add(mID);
                    break;
            }
        }

        // Slots beyond the number of distinct monsters are hidden.
        for (int i = 0; i < List_StageMonsters.Count; i++)
        {
            if (i < startMonsters.Count)
            {
                Debug.Log(i);
                List_StageMonsters[i].gameObject.SetActive(true);
                Debug.Log(startMonsters[i]);
                Data_Unit data = Document.Data.Get_UnitData(startMonsters[i]);
                Debug.Log(data.Title);
                List_StageMonsters[i].Set_Data(this, data, false);
            }
            else
                List_StageMonsters[i].gameObject.SetActive(false);
        }
    }

    public void OnClick_Close_StageMonster()
    {
        if (isStarted)
            return;

        Root_StageEnter.gameObject.SetActive(false);
    }

    public void OnClick_Item( UIMessage msg )
    {
        // msg.Value picks the bit, so Value 2 gives 4. A set bit is removed and a clear one is
        // added, so each click toggles the item.
        int value = 1 << msg.Value;

        Debug.Log( "bit " + value );

        if( ( Bit_UseItem & value ) == value )
            Bit_UseItem -= value;
        else
            Bit_UseItem += ( value );

        Clac_Update_Gold( );
        Update_ItemUIs( );
    }

    void Clac_Update_Gold( )
    {
        // Sums the costs of the chosen items, so bits 0 and 2 give 1000 + 800 = 1800, and keeps
        // Gold minus that as the preview balance.
        int cost = 0;

        for( int i = 0; i < nCost.Length; i++ )
        {
            int value = 1 << i;

            if( ( value & Bit_UseItem ) == value )
                cost += nCost[ i ];
        }

        nCurrentGold = Document.PlayingData.Gold - cost;
    }

    void Update_ItemUIs( )
    {
        for( int i = 0; i < List_Btn_Selection.Count; i++ )
        {
            int value = 1 << i;

            // Chosen items stay enabled so they can be deselected. Others turn red and are
            // disabled when the preview gold is below their cost; for example, Gold 2000 with item
            // 0 chosen leaves 1000, enough for both others.
            if( ( Bit_UseItem & value ) == value )
            {
                List_Spr_Selection[ i ].alpha = 1;
                List_Btn_Selection[ i ].isEnabled = true;
                List_Btn_Selection[ i ].Label.color = Color.white;
            }
            else
            {
                List_Spr_Selection[ i ].alpha = 0;

                if( nCurrentGold < nCost[ i ] )
                {
                    List_Btn_Selection[ i ].Label.color = Color.red;
                    List_Btn_Selection[ i ].isEnabled = false;
                }
                else
                {
                    List_Btn_Selection[ i ].Label.color = Color.white;
                    List_Btn_Selection[ i ].isEnabled = true;
                }
            }
        }
    }

    public void Select_Stage(Data_Stage stage)
    {
        if (isStarted)
            return;

        Set_CurrentStage(stage);
    }

    public void OnClick_PlayGame()
    {
        isStarted = true;
        Start_Battle_Stage();
    }

    public void Start_Battle_Stage()
    {
         Data_Stage stageInfo = Document.PlayingData.Get_Selected_Stage();

        // Each failed check clears isStarted so the player can try again after the shop popup.
        if (Document.PlayingData.LeftEnergy < stageInfo.Payment_Cost)
        {
            isStarted = false;
            Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesChargeEnergy, null, TranslateMessage.Write(Message_Translate.경고_에너지부족_상점));
            return;
        }

        // Because the comparisons use >=, a hero limit of 50 with 49 heroes already blocks the
        // start; items need more than four free slots.
        if (Document.PlayingData.List_Inventory_Hero.Count + 1 >= Document.PlayingData.Max_HeroInventoryCount)
        {
            isStarted = false;
            Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughHeroInven_Expand));
            return;
        }

        if (Document.PlayingData.Count_Inventory_Items + 4 >= Document.PlayingData.Max_Inventory)
        {
            isStarted = false;
            Manager_Popup.Create_YesNo(Popup_Size.Small, DelegatePopup_YesExpandInventory, null, TranslateMessage.Write(Message_Translate.YesNo_NotEnoughEquipInven_Expand));
            return;
        }


        // The item bits are copied to PlayingData only here, after all checks pass.
        Document.PlayingData.Bit_UseItem = Bit_UseItem;

        // Bits 0x01, 0x02 and 0x04 match items 0 to 2, and each is reported with the same gold
        // amount as in nCost and the current Gold balance.
        if( ( Document.PlayingData.Bit_UseItem & 0x01 ) == 0x01 )
		{
			Manager_Platform.Instance.Data_eye_coin_consume( "Battle_Item_A", "Gold", 1000, Document.PlayingData.Gold );
		}

		if( ( Document.PlayingData.Bit_UseItem & 0x02 ) == 0x02 )
		{
			Manager_Platform.Instance.Data_eye_coin_consume( "Battle_Item_D", "Gold", 500, Document.PlayingData.Gold );
		}

		if( ( Document.PlayingData.Bit_UseItem & 0x04 ) == 0x04 )
		{
			Manager_Platform.Instance.Data_eye_coin_consume( "Battle_Item_H", "Gold", 800, Document.PlayingData.Gold );
		}

        Manager_MainMenu.Instance.Start_BattleScene();
        Debug.Log("OnClick_StartGame()");
    }

    void DelegatePopup_YesExpandInventory(UIPopup popup)
    {
        Manager_Popup.Instance.Show_ShopPopup(1);
    }

    void DelegatePopup_YesChargeEnergy(UIPopup popup)
    {
        Manager_Popup.Instance.Show_ShopPopup(2);
    }
}
