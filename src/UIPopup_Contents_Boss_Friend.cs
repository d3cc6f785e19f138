/*
 * Raid friend picker. On entry it builds 17 random friend entries, each an int[2,4] whose first
 * row holds values 1 to 6 and second row 1 to 56, and lists them in ScrollView_Friend. Scroll
 * items report checks through Check_Friend, which allows at most three selections and mirrors them
 * into Raid_freind. Left_HeroSet then shows each selected friend's four heroes in the twelve
 * Left_freind slots. Party and Shop open child popups while this one is hidden, and Close_Popup
 * shows it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPopup_Contents_Boss_Friend : UIPopup_Contents
{
    private UIPopup Popup;
	public UIDraggablePanel2 ScrollView_Friend;
    public List<bool> List_CheckFriend;
    public UIScrollItem_Friend[] ScrollItem_Friend;
    private int max = 17;
    private static UIPopup_Contents_Boss_Friend m_this = null;
    public static UIPopup_Contents_Boss_Friend Instance { get { return m_this; } }
    public List<int[,]> _friend_temp = new List<int[,]>();
    public List<int[,]> Raid_freind = new List<int[,]>();
    public UITexture[] Left_freind = new UITexture[12];
    protected override void Awake()
    {
        // base.Awake calls OnPanel_Enter, so the list is built before m_this and ScrollItem_Friend
        // are assigned.
        base.Awake();
        m_this = this;
        ScrollItem_Friend = new UIScrollItem_Friend[max];
    }

	public override void OnPanel_Enter()
    {
        for (int i = 0; i < max; i++)
        {
            int[,] temptemp = new int[2, 4];
            for (int j = 0; j < 2; j++)
            {
                for (int k = 0; k < 4; k++)
                {
                    if (j == 0) temptemp[j, k] = Random.Range(1, 7);
                    else temptemp[j, k] = Random.Range(1, 57);
                }
            }
            _friend_temp.Add(temptemp);
            List_CheckFriend.Add(false);
        }
        Set_friend();
    }
    private void Set_friend()
    {
        // The scroll view calls ChangeIndexDelegate to fill an item each time it binds one to an
        // index.
        ScrollView_Friend.Init(_friend_temp.Count, ChangeIndexDelegate);
    }
    private void ChangeIndexDelegate(UIListItem item, int index)
    {
        UIScrollItem_Friend _item = item.Target.GetComponent<UIScrollItem_Friend>();
        _item.Temp_Set(index,this,List_CheckFriend[index]);
    }
    public void Check_Friend(int nIndeX, bool bCheck,UISprite obj)//scrollItem에서 Friend_IdeaScrollItem에서소환
    {//check는 true false로 되어있음
        int _l = 0;
        for (int i = 0; i < List_CheckFriend.Count; i++)
        {//3명선택된게 몇명인지
            if (List_CheckFriend[i]) _l++;
        }
        // A new check is accepted only while fewer than three are selected; at three it is
        // ignored. An uncheck is always applied.
        if (_l < 3 && bCheck) //내가 num번째를 선택되면
        {
            List_CheckFriend[nIndeX] = bCheck; //true
            obj.enabled = bCheck; // 선택됨
            // Stores the same array object, so the later Remove and IndexOf calls match it by
            // reference.
            Raid_freind.Add(_friend_temp[nIndeX]);
        }
        else if (!bCheck)
        {
            List_CheckFriend[nIndeX] = bCheck;  //false;
            obj.enabled = bCheck;   // 선택안됨
            Raid_freind.Remove(_friend_temp[nIndeX]);
        }
        Left_HeroSet();
    }
    private void Left_HeroSet() //레이드 왼쪽 배치하는곳
    {
        for (int i = 0; i < 3; i++)
        {
            if (i < Raid_freind.Count)
            {
                for (int j = 0; j < 4; j++)
                {
                    // The second-row value times ten gives the icon number; for example, 23 gives
                    // icon_hero_0230.png.
                    string o = string.Format("icon_hero_{0:0000}.png", Raid_freind[i][1, j] * 10);
                    Manager_Icon.Instance.Set_Resource_Icon(Left_freind[i * 4 + j], o, 62, 62);
                }
            }
            else // 아이콘 없애기
            {
                for (int j = 0; j < 4; j ++)
                {
                    // Slots beyond the selected count are cleared.
                    Left_freind[i*4 + j].mainTexture = null;
                }
            }
        }
    }

    public void OnClick_Raid_Team(UIMessage msg)
    {
        int _a = 0;
        // msg.Value is a position in Raid_freind; IndexOf maps that entry back to its index in the
        // full list.
        _a = _friend_temp.IndexOf(Raid_freind[msg.Value]);
        List_CheckFriend[_a] = false;
        ScrollItem_Friend[_a].My_Checkbox.enabled = false;
        Raid_freind.Remove(_friend_temp[_a]);
        Left_HeroSet();
    }

    public void Close_Popup(UIPopup popup)
    {
        ParentsPopup.gameObject.SetActive(true);
        Popup.OnClick_Close();
    }
    public void OnClick_Party() // 파티버튼을 눌러 파티를 구성합니다.
    {
        UIPopup_Contents popupData;
        ParentsPopup.gameObject.SetActive(false);
        // Close_Popup is the No delegate, so backing out of the child popup shows this one again.
        Popup = Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Party, this, null, new Delegate_Popup(Close_Popup), null, out popupData);
    }
    public void OnClick_Shop()
    {
        UIPopup_Contents popupData;
        ParentsPopup.gameObject.SetActive(false);
        Popup = Manager_Popup.Create_Popup(Popup_Size.Empty, Popup_Type.Back, Popup_Contents.Shop, this, null, new Delegate_Popup(Close_Popup), null, out popupData);
    }
    public void OnClick_StartGame()
    {
        Debug.Log("UIPopup_Conetns_Boss.onClick_StartGame");
        // World 50, stage 0 is selected before the battle scene starts.
        Document.PlayingData.Selected_World = 50;
        Document.PlayingData.Selected_Stage = 0;
		Manager_MainMenu.Instance.Start_BattleScene();
	}
}
