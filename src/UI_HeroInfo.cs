/*
 * Shows a hero's level, name, enhancement text and grade sprite. Init stores the hero and draws
 * it, or blanks the labels for null. Update_UI redraws from the stored hero only after a
 * successful Init.
 */
using UnityEngine;

public class UI_HeroInfo : MonoBehaviour
{
	public UILabel Text_Name;
	public UILabel Text_Level;
	public UILabel Text_Force;
	public UISprite Spr_Grade;
	private PlayData_Hero PlayDataHero;
	
	//처음 초기화가 되었는지에 대한 판단
	public bool IsInit = false;	
	
	public void Init(PlayData_Hero data)
	{
		if(data != null) {
			PlayDataHero = data;
			Text_Level.text = string.Format("Lv.{0}", PlayDataHero.Hero_Level);
			Text_Name.text = Document.Get_HashText_Name(PlayDataHero.Data);
			// A Force_Count equal to grade plus one shows a colour-tagged M, followed by
			// Special_Force_Count when that is above zero; for example, grade 3 with Force_Count 4
			// shows M. Lower positive counts show +N.
			if(PlayDataHero.Force_Count == PlayDataHero.Data.Grade + 1) {
				if(PlayDataHero.Special_Force_Count > 0) 
					Text_Force.text = string.Format("[008BFF]M{0}",PlayDataHero.Special_Force_Count);
				else
					Text_Force.text = "[00FF00]M";
			}
			else if(PlayDataHero.Force_Count > 0)
				Text_Force.text = string.Format("+{0}", PlayDataHero.Force_Count);
			else
				Text_Force.text = string.Empty;
			Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", PlayDataHero.Data.Grade));
			IsInit = true;
		}
		else
		{
			Text_Level.text = string.Empty;
			Text_Name.text = string.Empty;
			Text_Force.text = string.Empty;
			
			IsInit = false;
		}
	}
	
	public void Update_UI()
	{
		if(IsInit && PlayDataHero != null) {
			Text_Level.text = string.Format("Lv.{0}", PlayDataHero.Hero_Level);
			Text_Name.text = Document.Get_HashText_Name(PlayDataHero.Data);
			if(PlayDataHero.Force_Count == PlayDataHero.Data.Grade + 1) {
				if(PlayDataHero.Special_Force_Count > 0) 
					Text_Force.text = string.Format("[008BFF]M{0}",PlayDataHero.Special_Force_Count);
				else
					Text_Force.text = "[00FF00]M";
			}
			else if(PlayDataHero.Force_Count > 0)
				Text_Force.text = string.Format("+{0}", PlayDataHero.Force_Count);
			else
				Text_Force.text = string.Empty;
			Spr_Grade.Set_ChangeSprite(string.Format("grade_{0:00}", PlayDataHero.Data.Grade));
		}
	}		
}
