/// <summary>
/// Fills the confirmation text with the hero's display name and the server's Special_Delete_Cost;
/// data must be a PlayData_Hero.
/// </summary>
public class UIPopup_Contents_Unit_Recruit_Confirm : UIPopup_Contents
{
	/// <summary>
	/// 확정 모집 알림창입니다.
	/// </summary>
	public UILabel Text_Recruit_Desc;


	public void InitPopup_WithHero(UIPopup popup, object data)
	{
		ParentsPopup = popup;
		PlayData_Hero hero = (PlayData_Hero)data;

		Text_Recruit_Desc.text = TranslateMessage.Format(Message_Translate.표시_특영, Document.Get_UnitName(hero), Document.ServerData.Special_Delete_Cost);
	}
}
