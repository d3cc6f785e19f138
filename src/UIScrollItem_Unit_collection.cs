/*
 * One cell of the unit collection list, showing a unit's face icon, name, grade and class. The
 * longer Set_Data overload also links the cell to its parent control, registers it as the
 * selection when its index matches, dims units the player does not own, and shows a master mark.
 * The shorter overload always shows a full-colour face. A click on the face forwards this cell,
 * its unit data and the stored transform to the collection control's singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScrollItem_Unit_collection : cUIScrollListBase
{
	public UITexture Spr_UnitFace;
	public UILabel UnitName;
	public List<Data_Attack> skill_list;
	public UISprite Spr_Grade;
	public UISprite Spr_Class;
	public UISprite Spr_Master;
	
    private Data_Unit m_data;
	public int ItemPosition = -1;
	Transform hero_transform;
	public UIControl_0300_Collection Parents;

	public void OnClick_HeroFace()
	{
		Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_000_PUSHMENU);
        UIControl_0300_Collection.Instance.OnClick_HeroFace(this, m_data, hero_transform);
	}
	/// <summary>
	/// Both overloads read data[_index], so _index must be a valid index into data.
	/// </summary>
	public void Set_Data(List<Data_Unit> data,UIControl_0300_Collection parentsControl, int _index, Transform _hero_trans)
	{
		transform.localScale = new Vector3(1, 1, 1);
		ItemPosition = _index;
		if (parentsControl != null)
		{
			Parents = parentsControl;
			// When this cell's index matches the parent's selected position, it becomes the
			// singleton's Selectcollection and supplies that unit's passive skill.
			if (ItemPosition == parentsControl.Selected_ItemPosition)
			{
				UIControl_0300_Collection.Instance.Selectcollection = this;
				UIControl_0300_Collection.Instance.Passive_Skill = data[_index].Get_PassveSkill();
			}
		}

		m_data = data[_index];
		skill_list = m_data.Get_SkillList();
		// Example: Hero_Index 12 gives "icon_hero_0012.png".
		string icon_name = string.Format("icon_hero_{0:0000}.png", data[_index].Hero_Index);
		Manager_Icon.Instance.Set_Resource_Icon(Spr_UnitFace, icon_name, 106, 106);

		UnitName.text = Document.Get_HashText_Name(data[_index]);
	
		hero_transform = _hero_trans;

		// A unit missing from List_NewHaveUnits gets a grey tint of 0.3 per channel. The master
		// sprite is shown only when the unit is in List_NewMasterUnits.
		if (Document.UserData.List_NewHaveUnits.IndexOf(m_data.Hero_Index) == -1)
			Spr_UnitFace.color = new Color(0.3f, 0.3f, 0.3f);
		else
			Spr_UnitFace.color = Color.white;

		if (Document.UserData.List_NewMasterUnits.IndexOf(m_data.Hero_Index) == -1)
			Spr_Master.alpha = 0.0f;
		else
			Spr_Master.alpha = 1.0f;
		
		Spr_Grade.Set_ChangeSprite(string.Format("mini_grade_{0:00}", m_data.Grade));
		// The class icon number is the unit container's UnitType cast to int in two digits, so 3
		// gives "icon_class_03".
		Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)Document.Data.Find_UnitContainer(m_data.Container_Index).UnitType));
	}

	public void Set_Data(List<Data_Unit> data, int _index)
	{
		transform.localScale = new Vector3(1, 1, 1);
		
		ItemPosition = _index;
		m_data = data[_index];
		string icon_name = string.Format("icon_hero_{0:0000}.png", data[_index].Hero_Index);
		Manager_Icon.Instance.Set_Resource_Icon(Spr_UnitFace, icon_name, 106, 106);
		
		UnitName.text = Document.Get_HashText_Name(data[_index]);
		
		Spr_UnitFace.color = Color.white;

		Spr_Grade.Set_ChangeSprite(string.Format("mini_grade_{0:00}", m_data.Grade));
		Spr_Class.Set_ChangeSprite(string.Format("icon_class_{0:00}", (int)Document.Data.Find_UnitContainer(m_data.Container_Index).UnitType));
	}
}
