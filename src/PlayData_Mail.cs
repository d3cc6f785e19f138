using System;
using UnityEngine;




/// <summary>
/// 받은 우편함
/// </summary>
[Serializable]
public class PlayData_Mail
{
    /// <summary>
    /// Every property below reads through DBData, so it must be assigned before use.
    /// </summary>
    public TableItem_Mail DBData;

    /// <summary>
    /// The ID is long, unlike most other IDs in the game, which are int.
    /// </summary>
    public long ID = -1;

    public int Send_UserID
    {
        get
        {
            return DBData.Send_UserID;
        }
        
    }

    /// <summary>
    /// 보낸사람 이름
    /// </summary>
    public string Send_UserName
    {
        get
        {
            return DBData.Send_UserName;
        }
    }

    /// <summary>
    /// 보낸 내용
    /// </summary>
    public string Description
    {
        get
        {
            return DBData.Description;
        }
    }

    /// <summary>
    /// 아이템 타입
    /// </summary>
    public Item_Type PacakageType
    {
        get
        {
            return DBData.PacakageType; 
        }
    }

    /// <summary>
    /// 아이템/II_ItemEquip인덱스, 캐쉬(-1) , 원형II_ItemEquip 인덱스 
    /// </summary>
    public int ItemIndex
    {
        get
        {
            return DBData.ItemIndex; 
        }
    }

    /// <summary>
    /// 개수(캐쉬일때 캐쉬숫자)
    /// </summary>
    public int Count
    {
        get
        {
            return DBData.Count; 
        }
    }

    /// <summary>
    /// 오브젝트 종료
    /// </summary>
    public DateTime End_Time
    {
        get
        {
            //값이 -1일때는 영구적인 기간
            if (DBData.SaveDays != -1)
            {
                return DBData.CreateTime.AddDays(DBData.SaveDays);
            }
            else
            {
                return new DateTime(9999, 12, 31);
            }
        }
    }
}
