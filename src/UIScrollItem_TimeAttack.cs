/*
 * Shows one time-attack stage in a list, or an empty slot when given null, and forwards clicks
 * with the stage index to the parent control. The parent also supplies the limit text, and Select
 * toggles the item's highlight.
 */
using UnityEngine;

public class UIScrollItem_TimeAttack : cUIScrollListBase
{
	public UILabel Text_Title;

	public UILabel Text_Limit;

	public UITexture Texture_Icon;

	public UISprite Spr_Selection;

	public PlayData_TimeAttack_Stage Current_Stage;

	private UIControl_TimeAttack Parent_Control;

	public void Set_Data(UIControl_TimeAttack Parent, PlayData_TimeAttack_Stage data)
	{
		// Every fill clears the highlight; a null stage hides all content and makes clicks do
		// nothing.
		Spr_Selection.gameObject.SetActive(false);
		Parent_Control = Parent;
		Current_Stage = data;
		if (data == null)
		{
			Text_Title.gameObject.SetActive(false);
			Text_Limit.gameObject.SetActive(false);
			Texture_Icon.gameObject.SetActive(false);
			return;
		}
		Text_Title.gameObject.SetActive(true);
		Text_Title.text = Current_Stage.Title;
		Text_Limit.gameObject.SetActive(true);
		Text_Limit.text = Parent_Control.GetLimitName(data.Limit);
		Texture_Icon.gameObject.SetActive(true);
		// Stage_Index 5 gives "ui_img_timeattack_005.png".
		Manager_Icon.Instance.Set_Resource_Icon(Texture_Icon, $"ui_img_timeattack_{data.Stage_Index:000}.png", 120, 120);
	}

	public void Select(bool state)
	{
		Spr_Selection.gameObject.SetActive(state);
	}

	public void OnClick_This()
	{
		if (Current_Stage == null)
		{
			return;
		}
		Parent_Control.OnClick_Stage(Current_Stage.Stage_Index);
	}
}
