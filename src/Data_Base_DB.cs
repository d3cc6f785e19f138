using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// DB 의 게임 테이블 로드와 서버 레코드 반영.
/// Parser 가 받은 레코드를 ID 별 테이블에 넣고, Document.PlayingData 의 목록에 PlayData 로 감싸 반영한다.
/// 같은 ID 가 다시 오면 테이블과 PlayData 의 DBData 를 새 레코드로 바꾸고,
/// 삭제 상태(Sell ~ Change_Item)로 오면 테이블과 목록에서 뺀다.
/// </summary>
public partial class DB
{
    // Load_MPData 시점의 스탯 합계. Check_MPData 가 다시 계산해 비교한다.
    int m_Check_SumStat = 0;

    /// <summary>
    /// Resources/MPData(.json) 의 게임 테이블을 읽는다.
    /// </summary>
    public void Load_MPData()
    {
        // Resources.Load gives null if the asset is missing, and asset.text then throws.
        TextAsset asset = Resources.Load("MPData", typeof(TextAsset)) as TextAsset;
        Data = JsonConvert.DeserializeObject<MPData>(asset.text);
        // Taken right after Data is set. Assigning Data anywhere else without redoing this leaves
        // Check_MPData comparing against the old sum.
        m_Check_SumStat = Data.Calc_Sum_Stat();
    }

    /// <summary>
    /// 로드 후에 영웅 테이블의 스탯이 바뀌었으면 false (메모리 변조).
    /// </summary>
    public bool Check_MPData()
    {
        return Data.Calc_Sum_Stat() == m_Check_SumStat;
    }

    public void Set_UserID(int nUserID)
    {
        UserID = nUserID;
    }

    /// <summary>
    /// 로그아웃 : 유저 테이블을 모두 비운다. 게임 테이블(Data)은 그대로 둔다.
    /// </summary>
    public void Reset()
    {
        UserID = 0;
        Table_User.Clear();
        Table_Team.Clear();
        Table_Hero.Clear();
        Table_EquipItem.Clear();
        Table_Options.Clear();
        Table_Quest.Clear();
        Table_QuestInfo.Clear();
        Table_Mail.Clear();
        Table_Friend.Clear();
        Table_Rankers.Clear();
        Table_Rewards.Clear();
        Table_StagePlay.Clear();
        Table_StageLog.Clear();
        Table_Tour.Clear();
        Table_Shop_Package.Clear();
        List_NewEvent.Clear();
        // These get new instances instead of Clear, so anything still holding the old ones keeps
        // the old content.
        LogAll = new TableItem_Log();
        Table_Log_Resource = new List<Log_Resource>();
    }

    // 판매, 강화/합성 재료, 기간만료 등으로 지워진 레코드. Default 는 값이 안 온 것이라 지운 것이 아니다.
    static bool IsDeleted(Status_TableItem status)
    {
        // Depends on enum order: every deleting status must sit below None. A new status placed
        // below None will delete records.
        return status != Status_TableItem.Default && status < Status_TableItem.None;
    }

    #region 유저
    public void Net_Update_UserInfo(TableItem_User user)
    {
        Table_User[user.ID] = user;
    }
    #endregion

    #region 영웅
    public void Net_Add_Hero(TableItem_Hero hero)
    {
        List<PlayData_Hero> list = Document.PlayingData.List_HeroDatas;
        // Looked up before the status check so a deletion also drops the wrapper. Remove on an
        // unknown ID does nothing.
        PlayData_Hero pHero = Document.PlayingData.Get_MYHero(hero.ID);

        if (IsDeleted(hero.Status))
        {
            Table_Hero.Remove(hero.ID);
            if (pHero != null)
                list.Remove(pHero);
            return;
        }

        Table_Hero[hero.ID] = hero;
        if (pHero == null)
        {
            pHero = new PlayData_Hero();
            pHero.ID = hero.ID;
            list.Add(pHero);
        }
        // The same PlayData_Hero object is kept across updates and only its DBData changes, so
        // holders of it see the new record.
        pHero.DBData = hero;
    }
    #endregion

    #region 장비
    public void Net_Update_EquipItem(TableItem_ItemEquip item)
    {
        PlayData_ItemEquip pItem = Document.PlayingData.Get_EquipItem(item.ID);

        if (IsDeleted(item.Status))
        {
            Table_EquipItem.Remove(item.ID);
            if (pItem != null)
            {
                Document.PlayingData.List_Inventory_EquipItems.Remove(pItem);
                // Removed from both lists because either may hold it. The list without it is left
                // unchanged.
                Document.PlayingData.List_Inventory_Friend_EquipItems.Remove(pItem);
            }
            return;
        }

        Table_EquipItem[item.ID] = item;
        // The list is chosen only when the wrapper is first made. A later update with another
        // UserID does not move it.
        if (pItem == null)
        {
            pItem = new PlayData_ItemEquip();
            pItem.ID = item.ID;
            // 내 아이템과 친구 영웅의 아이템은 다른 목록에 둔다.
            if (item.UserID == Document.PlayingData.UserID)
                Document.PlayingData.List_Inventory_EquipItems.Add(pItem);
            else
                Document.PlayingData.List_Inventory_Friend_EquipItems.Add(pItem);
        }
        pItem.DBData = item;
        // Copied on every update, not only on creation.
        pItem.Count = item.Count;
        pItem.Item_Index = item.Item_Index;
        pItem.Type = item.Type;
    }

    public void Net_Update_EquipItemOption(TableItem_EquipOption option)
    {
        Table_Options[option.ID] = option;
    }

    /// <summary>
    /// 장비의 옵션들. List_OptionIDs 순서 그대로라 [0] 이 주옵션이다.
    /// </summary>
    public List<PlayData_EquipOption> Get_ItemOptions(int nItemID)
    {
        List<PlayData_EquipOption> list = new List<PlayData_EquipOption>();

        TableItem_ItemEquip item;
        // An unknown item gives an empty list, never null.
        if (Table_EquipItem.TryGetValue(nItemID, out item) == false)
            return list;

        for (int i = 0; i < item.List_OptionIDs.Count; i++)
        {
            TableItem_EquipOption option;
            // An option ID with no record yet is skipped and later options shift down, so [0] is
            // then not the first ID's option.
            if (Table_Options.TryGetValue(item.List_OptionIDs[i], out option) == false)
                continue;

            PlayData_EquipOption pOption = new PlayData_EquipOption();
            pOption.DBData = option;
            pOption.Option = option.Option;
            pOption.Operation = option.Operation;
            pOption.Value = option.Value;
            list.Add(pOption);
        }
        return list;
    }
    #endregion

    #region 우편
    public void Net_Add_Mail(TableItem_Mail mail)
    {
        PlayData_Mail pMail = Document.PlayingData.Get_Mail(mail.ID);

        if (IsDeleted(mail.Status))
        {
            Table_Mail.Remove(mail.ID);
            if (pMail != null)
                Document.PlayingData.List_Mails.Remove(pMail);
            return;
        }

        Table_Mail[mail.ID] = mail;
        if (pMail == null)
        {
            pMail = new PlayData_Mail();
            pMail.ID = mail.ID;
            Document.PlayingData.List_Mails.Add(pMail);
        }
        pMail.DBData = mail;
    }

    public void Clear_All_Mail()
    {
        // Only the table. Document.PlayingData.List_Mails keeps its entries.
        Table_Mail.Clear();
    }
    #endregion

    #region 팀
    public void Net_Add_Team(TableItem_Team team)
    {
        PlayData_Team pTeam = Document.PlayingData.Get_Team(team.ID);

        if (IsDeleted(team.Status))
        {
            Table_Team.Remove(team.ID);
            if (pTeam != null)
                Document.PlayingData.List_HeroTeams.Remove(pTeam);
            return;
        }

        Table_Team[team.ID] = team;
        if (pTeam == null)
        {
            pTeam = new PlayData_Team();
            pTeam.ID = team.ID;
            Document.PlayingData.List_HeroTeams.Add(pTeam);
        }
        pTeam.DBData = team;
    }
    #endregion

    #region 친구, 랭커
    public TableItem_Friend Get_Friend(int nID)
    {
        TableItem_Friend friend;
        Table_Friend.TryGetValue(nID, out friend);
        return friend;
    }

    public void Net_Add_Friend(TableItem_Friend friend)
    {
        Add_Friend(Table_Friend, Document.PlayingData.List_Friends, friend);
    }

    public void Net_Add_Rankers(TableItem_Friend ranker)
    {
        Add_Friend(Table_Rankers, Document.PlayingData.List_Rankers, ranker);
    }

    void Add_Friend(Dictionary<int, TableItem_Friend> table, List<PlayData_Friend> list, TableItem_Friend friend)
    {
        // Friends and rankers share this path but keep separate tables and lists, so one ID can be
        // in both.
        PlayData_Friend pFriend = list.Find(x => x.ID == friend.ID);

        if (IsDeleted(friend.Status))
        {
            table.Remove(friend.ID);
            if (pFriend != null)
                list.Remove(pFriend);
            return;
        }

        table[friend.ID] = friend;
        if (pFriend == null)
        {
            pFriend = new PlayData_Friend();
            pFriend.ID = friend.ID;
            list.Add(pFriend);
        }
        pFriend.DBData = friend;
        // 팀 점수는 영웅이 바뀌었을 수 있으니 다시 계산하게 한다.
        pFriend.nTeamPoint = 0;
    }
    #endregion

    #region 원정
    public void Net_Add_Tour(TableItem_Tour tour)
    {
        PlayData_Tour pTour = Document.PlayingData.Get_Tour(tour.ID);

        if (IsDeleted(tour.Status))
        {
            Table_Tour.Remove(tour.ID);
            if (pTour != null)
                Document.PlayingData.List_Tours.Remove(pTour);
            return;
        }

        Table_Tour[tour.ID] = tour;
        if (pTour == null)
        {
            pTour = new PlayData_Tour();
            pTour.ID = tour.ID;
            Document.PlayingData.List_Tours.Add(pTour);
        }
        pTour.DBData = tour;
    }
    #endregion

    #region 퀘스트
    public void Net_Add_Quest(TableItem_Quest quest)
    {
        PlayData_Quest pQuest = Document.PlayingData.Get_Quest(quest.ID);

        if (IsDeleted(quest.Status))
        {
            Table_Quest.Remove(quest.ID);
            if (pQuest != null)
                Document.PlayingData.List_Quests.Remove(pQuest);
            return;
        }

        Table_Quest[quest.ID] = quest;
        if (pQuest == null)
        {
            pQuest = new PlayData_Quest();
            pQuest.ID = quest.ID;
            Document.PlayingData.List_Quests.Add(pQuest);
        }
        pQuest.DBData = quest;
    }
    #endregion

    #region 상점
    public void Net_Add_Shop_Package(TableItem_Shop_Package package)
    {
        PlayData_Shop_Package pPackage = Document.PlayingData.Get_Shop_Package(package.ID);

        if (IsDeleted(package.Status))
        {
            Table_Shop_Package.Remove(package.ID);
            if (pPackage != null)
                Document.PlayingData.List_ShopPackage.Remove(pPackage);
            return;
        }

        Table_Shop_Package[package.ID] = package;
        if (pPackage == null)
        {
            pPackage = new PlayData_Shop_Package();
            pPackage.ID = package.ID;
            Document.PlayingData.List_ShopPackage.Add(pPackage);
        }
        pPackage.DBData = package;
    }
    #endregion

    #region 결제 이벤트
    public void ReleaseNewEventList()
    {
        List_NewEvent.Clear();
        // Cleared together because the groups are built as rows are added to List_NewEvent.
        Document.PlayingData.NewEventGroups.Clear();
    }

    /// <summary>
    /// 한 줄이 한 보상이다. orderNum 이 같은 줄은 한 이벤트(그룹), 그 안에서 payEventID 가 같은 줄은 한 구간이다.
    /// 그룹은 orderNum 순으로 둔다.
    /// </summary>
    public void Net_Add_NewEvent(TableItem_NewEvent newEvent)
    {
        List_NewEvent.Add(newEvent);

        List<TableItem_NewEventGroup> groups = Document.PlayingData.NewEventGroups;
        TableItem_NewEventGroup group = Document.PlayingData.Get_NewEventGroup(newEvent.orderNum);
        if (group == null)
        {
            group = new TableItem_NewEventGroup();
            group.Key = newEvent.orderNum;
            group.EventTitle = newEvent.title;
            groups.Add(group);
            // Sorted each time a group is added. Rows with orderNum 3, 1, 2 arriving in that order
            // leave the groups as 1, 2, 3. Keys stay unique because a group is only made when none
            // has that orderNum.
            groups.Sort((a, b) => a.Key.CompareTo(b.Key));
        }

        PlayData_NewEventList term = group.EventList.Find(x => x.ID == newEvent.payEventID);
        if (term == null)
        {
            term = new PlayData_NewEventList();
            term.ID = newEvent.payEventID;
            group.EventList.Add(term);
        }
        // No duplicate check, so a row sent twice is held twice here and in List_NewEvent. The
        // same object sits in both, so a change to one shows in the other.
        term.Event.Add(newEvent);
    }

    /// <summary>
    /// 보상을 받은 구간은 수령 완료(isobtainable 2)로 바꾼다.
    /// </summary>
    public void Net_Get_NewEvent_Reward(int nEventID)
    {
        for (int i = 0; i < List_NewEvent.Count; i++)
        {
            // Marks every row with this payEventID in every group. The group lists see the change
            // through the shared objects.
            if (List_NewEvent[i].payEventID == nEventID)
                List_NewEvent[i].isobtainable = 2;
        }
    }
    #endregion
}
