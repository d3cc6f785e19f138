/*
 * Shows the two heroes produced by a recruitment. It plays a sound, activates both slots, writes
 * each name, tints each background by grade and creates a unit item under each slot transform. The
 * data must be an object[] whose runtime type is PlayData_Hero[], or the array cast throws, and it
 * must hold at least two heroes. The created items are kept in Hero_Items so OnClick_Close can
 * destroy them before the base close.
 */
using UnityEngine;

public class UIPopup_Contents_Unit_Recruit_Result : UIPopup_Contents
{
    public GameObject[] Heroes;
    public Transform[] Transform_Heroes;
    public UIItem_Unit[] Hero_Items = new UIItem_Unit[2];
    public UILabel[] UI_Labels;
    public PlayData_Hero[] Heroes_Data;
    public UITexture[] Texture_BG;


    public void InitPopup_WithHero(UIPopup popup, object data)
    {
        ParentsPopup = popup;
        object[] hero = (object[])data;
        Heroes_Data = (PlayData_Hero[])hero;
        Debug.Log(string.Format("Result 0 : {0}, 1 : {1}", Document.Get_UnitName(Heroes_Data[0]), Document.Get_UnitName(Heroes_Data[1])));

        Manager_Sound.Instance.PlaySound(SOUND_EFFECT.D3_HP_DRINK_POTION);
        
        
        Heroes[0].SetActive(true);
        Heroes[1].SetActive(true);

        UI_Labels[0].text = Document.Get_UnitName(Heroes_Data[0]);
        UI_Labels[1].text = Document.Get_UnitName(Heroes_Data[1]);

        this.Texture_BG[0].color = Util.Get_GradeColor(Heroes_Data[0].Data.Grade);
        this.Texture_BG[1].color = Util.Get_GradeColor(Heroes_Data[1].Data.Grade);

        GameObject Obj_A = NGUITools.AddChild(Transform_Heroes[0].gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
        Hero_Items[0] = Obj_A.GetComponent<UIItem_Unit>();
        Hero_Items[0].Set_Data(this, Heroes_Data[0], 160f, false, false, false, null);

        GameObject Obj_B = NGUITools.AddChild(Transform_Heroes[1].gameObject, Manager_Popup.Instance.Prefab_ItemUnit.gameObject);
        Hero_Items[1] = Obj_B.GetComponent<UIItem_Unit>();
        Hero_Items[1].Set_Data(this, Heroes_Data[1], 160f, false, false, false, null);
    }

	public override void OnClick_Close()
	{
		Destroy(Hero_Items[0].gameObject);
		Destroy(Hero_Items[1].gameObject);

		base.OnClick_Close();
	}
}
