/*
 * Shows a rotating hint on the UILabel of the same GameObject, only when Util.Get_Platform_Index
 * returns 2. On that platform Awake replaces TipList with 19 translated messages, and Update swaps
 * the label text for a random entry about every five seconds. On other platforms the component
 * changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameTip : MonoBehaviour
{
	public List<string> TipList = new List<string>();
	public float Timer = 5f;
	
	void Awake()
	{
		if(Util.Get_Platform_Index() != 2)// 윈공
            return;

        TipList.Clear();

        TipList.Add(TranslateMessage.Write(Message_Translate.알림_프리미엄합성));
        TipList.Add(TranslateMessage.Write(Message_Translate.알림_길드레이드불가));
        TipList.Add(TranslateMessage.Write(Message_Translate.표시_초강실패_강화));
        TipList.Add(TranslateMessage.Write(Message_Translate.알림_게스트모드결제));
        TipList.Add(TranslateMessage.Write(Message_Translate.알림_길드해체권한));
        TipList.Add(TranslateMessage.Write(Message_Translate.Info_Combine_Fail_Level));
        TipList.Add(TranslateMessage.Write(Message_Translate.Info_Dismiss_Fail_Party));
        TipList.Add(TranslateMessage.Write(Message_Translate.Info_Combine_Fail_Party));
        TipList.Add(TranslateMessage.Write(Message_Translate.Info_Dismiss_Fail_Tour));
        TipList.Add(TranslateMessage.Write(Message_Translate.Info_Arrange_Fail_Tour));
        TipList.Add(TranslateMessage.Write(Message_Translate.Alert_Combine_RemovedEquip));
        TipList.Add(TranslateMessage.Write(Message_Translate.표시_툴팁_12));
        TipList.Add(TranslateMessage.Write(Message_Translate.표시_툴팁_13));
        TipList.Add(TranslateMessage.Write(Message_Translate.표시_툴팁_14));
        TipList.Add(TranslateMessage.Write(Message_Translate.표시_툴팁_15));
        TipList.Add(TranslateMessage.Write(Message_Translate.표시_툴팁_16));
        TipList.Add(TranslateMessage.Write(Message_Translate.표시_툴팁_17));
        TipList.Add(TranslateMessage.Write(Message_Translate.표시_툴팁_18));
        TipList.Add(TranslateMessage.Write(Message_Translate.표시_툴팁_19));
		
	}
	
	void Start()
	{
		
	}

	void Update()
	{
		if(Util.Get_Platform_Index() != 2)// 윈공
            return;

		// Timer starts at 5, so the first frame already passes the check and a tip appears at
		// once; the reset to 0 then spaces later picks just over five seconds apart.
		Timer += Time.deltaTime;
		if(Timer > 5f)
		{
			Timer = 0f;
			// Random.Range excludes the upper bound, so every index in TipList can be picked.
			int rand = Random.Range(0,TipList.Count);
			GetComponent<UILabel>().text = TipList[rand];
		}
	}
}
