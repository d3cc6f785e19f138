/*
 * A popup page that shows VIP benefits one level at a time. It opens on the player's current VIP
 * level, and the next and previous buttons step the viewed level between 0 and 9. Each step
 * redraws through SetVipInfo. For level 0 that shows only a banner image; for other levels it
 * shows experience toward the following level, the benefit text, and grids of one-time and daily
 * rewards. The buttons do nothing until OnPanel_Enter has set isLoaded.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class UIPopup_Contents_VipInfo : UIPopup_Contents
{
    public GameObject Vip0;
    public UITexture Texture_Vip0;

    public GameObject Vip1;
    public UILabel Label_VipExp;
    public UISlider Slider_VipExp;
    public UILabel Label_VipIndex;
    public UILabel Label_VipInfoTitle;
    public UILabel Label_VipInfo;

    public bool isLoaded = false;
    public List<UIControl_VipInfo_RewardItem> List_UI_VipReward = new List<UIControl_VipInfo_RewardItem>();
    public List<UIControl_VipInfo_RewardItem> List_UI_DailyVipReward = new List<UIControl_VipInfo_RewardItem>();
    /// <summary>
    /// The VIP level currently shown, which the buttons can move away from the player's own level.
    /// </summary>
    public int VipRewardView_Index = 0;

    public override void OnPanel_Enter()
    {
        base.OnPanel_Enter();
        VipRewardView_Index = Document.PlayingData.VIP_Level;
        isLoaded = true;
        SetVipInfo();
    }

    public void SetVipInfo()
    {
        // Level 0 shows the banner only and returns before the benefit text and reward grids are
        // touched.
        if (VipRewardView_Index == 0)
        {
            Vip0.SetActive(true);
            Manager_Icon.Instance.Set_Resource_Icon(Texture_Vip0, "ui_img_vippop.png", 996, 450);
            Vip1.SetActive(false);
            return;
        }
        else if (VipRewardView_Index < 9)
        {
            Vip0.SetActive(false);
            Vip1.SetActive(true);

			// Progress is measured toward the level after the viewed one. For example, 150 of a
			// 600 target gives "150 / 600" and a slider of 0.25.
			var vipLevel = VipRewardView_Index + 1;
			var currentExp = Document.AppData.SaveVip.GetExp(vipLevel, Document.PlayingData.Vip_Exp);
			var targetExpTotal = Document.AppData.SaveVip.GetTargetExp(vipLevel);
            Label_VipExp.text = string.Format("{0} / {1}", currentExp, targetExpTotal);
			Slider_VipExp.value = (float)currentExp / (float)targetExpTotal;
        }
        else
        {
            // Level 9 and above shows Max with an empty slider.
            Vip0.SetActive(false);
            Vip1.SetActive(true);
            Label_VipExp.text = "Max";
            Slider_VipExp.value = 0f;
        }

        Label_VipIndex.text = VipRewardView_Index.ToString();
        Label_VipInfoTitle.text = TranslateMessage.Format(Message_Translate.표시_VIP_혜택, VipRewardView_Index);
        string sInfo = string.Empty;
        // Appends one line for each benefit entry whose Vip_Index matches the viewed level.
        for (int i = 0; i < Document.AppData.SaveVip.List_Vip_Info.Count; i++)
        {
            if (this.VipRewardView_Index == Document.AppData.SaveVip.List_Vip_Info[i].Vip_Index)
            {
                sInfo = string.Format("{0}{1}\n", sInfo, Util.Get_VipInfo(Document.AppData.SaveVip.List_Vip_Info[i].Type, Document.AppData.SaveVip.List_Vip_Info[i].Item_Count));
            }
        }
        Label_VipInfo.text = sInfo;

        List<PlayData_VipReward_Item> listReward = Document.AppData.SaveVip.GetRewardItems(VipRewardView_Index);
        int nCount = listReward.Count;

        // Slots beyond the reward count are hidden, and rewards beyond the number of slots are not
        // shown.
        for (int i = 0; i < List_UI_VipReward.Count; i++)
        {
            if (i < nCount)
            {
                List_UI_VipReward[i].gameObject.SetActive(true);
                List_UI_VipReward[i].Set(listReward[i]);
            }
            else
            {
                List_UI_VipReward[i].gameObject.SetActive(false);
            }
        }
		// The grid is repositioned after toggling so hidden slots leave no gaps. It is found
		// through slot 0, so each list needs at least one slot.
		List_UI_VipReward[0].GetComponentInParent<UIGrid>().Reposition();

        List<PlayData_VipReward_Item> listDailyReward = Document.AppData.SaveVip.GetDailyRewardItems(VipRewardView_Index);
        int nDailyCount = listDailyReward.Count;

        for (int i = 0; i < List_UI_DailyVipReward.Count; i++)
        {
            if (i < nDailyCount)
            {
                List_UI_DailyVipReward[i].gameObject.SetActive(true);
                List_UI_DailyVipReward[i].Set(listDailyReward[i]);
            }
            else
            {
                List_UI_DailyVipReward[i].gameObject.SetActive(false);
            }
        }
		List_UI_DailyVipReward[0].GetComponentInParent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Closing is ignored until OnPanel_Enter has run.
    /// </summary>
    public override void OnClick_Close()
    {
        if (!isLoaded)
            return;

        base.OnClick_Close();
    }

    public void OnClick_Next()
    {
        if (!isLoaded)
            return;

        // The upper bound of 9 matches the Max branch in SetVipInfo.
        if (VipRewardView_Index < 9)
        {
            VipRewardView_Index += 1;
            SetVipInfo();
        }
    }

    public void OnClick_Pre()
    {
        if (!isLoaded)
            return;

        if (VipRewardView_Index > 0)
        {
            VipRewardView_Index -= 1;
            SetVipInfo();
        }
    }

}
