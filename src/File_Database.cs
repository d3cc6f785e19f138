/*
 * Defines the single serializable container for one saved game database. It holds the current user
 * ID, one list per table of item records, one running totals log (LogAll) and a list of per-use
 * resource entries. Because the class is [Serializable], saving or loading it saves or loads every
 * list together.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//==================================================
// Project: FASoccer
//
// Description : 파일 DB 구조 저장 관련 스크립트
//==================================================

[Serializable]
public class File_Database
{
				public int UserID = 0;

				public List<TableItem_User> Table_User = new List<TableItem_User>();
				public List<TableItem_Friend> Table_Friend = new List<TableItem_Friend>();
				public List<TableItem_Team> Table_Team = new List<TableItem_Team>();
				public List<TableItem_Hero> Table_Hero = new List<TableItem_Hero>();
				public List<TableItem_ItemEquip> Table_EquipItem = new List<TableItem_ItemEquip>();
				public List<TableItem_EquipOption> Table_Options = new List<TableItem_EquipOption>();
				public List<TableItem_Quest> Table_Quest = new List<TableItem_Quest>();
				public List<TableItem_QuestInfo> Table_QuestInfo = new List<TableItem_QuestInfo>();
				public List<TableItem_Mail> Table_Mail = new List<TableItem_Mail>();
				public List<TableItem_Reward> Table_Rewards = new List<TableItem_Reward>();
				public List<TableItem_StagePlay> Table_StagePlay = new List<TableItem_StagePlay>();
				public List<TableItem_StagePlay_Log> Table_StageLog = new List<TableItem_StagePlay_Log>();

				/// <summary>
				/// A single object, not a list. It holds totals for the whole save, so it is shared
				/// rather than kept per record.
				/// </summary>
				public TableItem_Log LogAll = new TableItem_Log();


				public List<Log_Resource> Table_Log_Resource = new List<Log_Resource>();
}
