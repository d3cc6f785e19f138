/*
 * Keeps one persistent holder of shared prefabs, named materials and two pools of HUD text labels.
 * MakeResource must run first: it finds the Panel_HUD object and fills the damage and buff-text
 * pools with Max_Resource labels each, numbered by position. The Set_ methods draw from the damage
 * pool through a rotating cursor, Last_ResUIDamage, that prefers a free label and otherwise
 * overwrites one still in use. Materials are stored and looked up by name in a dictionary.
 */
using UnityEngine;
using System.Collections.Generic;


public class Manager_Resource : MonoBehaviour {

	static private Manager_Resource m_this = null;
	
	static public Manager_Resource Instance
	{
		get{	return m_this;	}
	}

	public Control_ChatCharacter Prefab_CharacterFace; // 캐릭터들의 얼굴.
	public List<Control_ChatCharacter>   Prefab_CharacterFaces;
	public Control_Shadow 			  Prefab_Shadow; // 그림자
	public Control_UnitUI 			  Prefab_UnitHeroUI; //유닛 체력바
	public Control_UnitUI 			  Prefab_UnitEnemyUI; //유닛 체력바
	public GameObject 				 Prefab_FollowTextInfo;
	public UIScrollItem_Item Prefab_UI_Item;
	public UIScrollItem_Unit Prefab_UI_Unit;
	public GameObject Prefab_Damage; //데미지 표시
	public GameObject Prefab_BuffText;
	public Control_Shadow Prefab_SelectCharacter;

	public List<Control_Bullet>  List_Prefab_Bullet= new List<Control_Bullet>();
	public Dictionary<string, Material> Dictionary_Material = new Dictionary<string, Material>();

	public Transform Resource_RootTransform;
	public List<Resource_UIDamage> List_ResourceDamage = new List<Resource_UIDamage>();
	public List<Resource_UIDamage>  List_ResourceBuffText = new List<Resource_UIDamage>();
	/// <summary>
	/// Cursor into List_ResourceDamage where the next search for a free label starts; it wraps to 0
	/// at the end of the list.
	/// </summary>
	public int 				 Last_ResUIDamage = 0;
	public int				 Last_ResBuffText = 0;
	/// <summary>
	/// Number of labels created for each pool.
	/// </summary>
	public int 				 Max_Resource = 30;

	public ContorlUI_Tutorial_Unit_Select Prefab_Tutorial_Select;
	
	public GameObject 	Prefab_ShowInformation;
	public Texture2D	Texture_BossDisable;

	public UISprite		Prefab_Spr_Question;

	void Awake()
	{
		// A later duplicate is destroyed after 0.1 seconds and returns early so it never replaces
		// the stored instance.
		if( Instance != null)
		{
			GameObject.Destroy(this.gameObject,0.1f);
			return;
		}
		
		m_this = this;
		
		DontDestroyOnLoad(this.gameObject);
	}

	public void MakeResource()
	{
		List_ResourceDamage.Clear();
		List_ResourceBuffText.Clear();
		// Throws if no active object named Panel_HUD exists, since the Find result is dereferenced
		// directly.
		GameObject HUD = GameObject.Find("Panel_HUD").gameObject;
		Resource_RootTransform = HUD.transform;
		for(int i = 0; i < Max_Resource; i++)
		{
			GameObject obj  = NGUITools.AddChild(HUD, Prefab_Damage);
			Resource_UIDamage scr = obj.GetComponent<Resource_UIDamage>();
			// Resource_Index must equal the list position, because the Set_ methods use it to move
			// the cursor past the label they used.
			scr.Resource_Index = i;
			List_ResourceDamage.Add( scr );
			List_ResourceDamage[i].Init( i );
		}

		for(int i = 0; i < Max_Resource; i++)
		{
			GameObject obj  = NGUITools.AddChild(HUD, Prefab_BuffText);
			Resource_UIDamage scr = obj.GetComponent<Resource_UIDamage>();
			scr.Resource_Index = i;
			List_ResourceBuffText.Add( scr );
			List_ResourceBuffText[i].Init( i );
		}
	}
	public void Set_ResourceMessage(Unit target, string Message, Color color, int nFontSize, float fUseTime)
	{
		Resource_UIDamage Resource_Item = null;

		// The search runs from the cursor to the end without wrapping, so free labels before the
		// cursor are not seen in this call.
		for(int i = Last_ResUIDamage; i < List_ResourceDamage.Count;  i++)
		{
			if(List_ResourceDamage[i].IsUsed) continue;
			Resource_Item = List_ResourceDamage[i];
			break;
		}

		// When none is free, the cursor advances one slot and that label is reused while still
		// showing: with 30 labels, cursor 28 and labels 28 and 29 busy, label 29 is overwritten
		// and the cursor then wraps to 0. With an empty pool, before MakeResource, this index is
		// out of range.
		if(Resource_Item == null)
		{
			Last_ResUIDamage += 1;

			if(Last_ResUIDamage == List_ResourceDamage.Count)
				Last_ResUIDamage = 0;

			Resource_Item = List_ResourceDamage[Last_ResUIDamage];

		}

		Resource_Item.SetMessage(target, Message, color, nFontSize, fUseTime);
		// Starting the next search right after the label just used spreads consecutive messages
		// across the pool.
		Last_ResUIDamage = Resource_Item.Resource_Index + 1;

		if(Last_ResUIDamage == List_ResourceDamage.Count)
			Last_ResUIDamage = 0;

	}
	
	public void Set_ResourceDamage(Unit_Base target, Damage_Type type ,int nDamage, float fUseTime)
	{
		Resource_UIDamage Resource_Item = null;
		
		for(int i = Last_ResUIDamage; i < List_ResourceDamage.Count;  i++)
		{
			if(List_ResourceDamage[i].IsUsed) continue;
			Resource_Item = List_ResourceDamage[i];
			break;
		}
		
		if(Resource_Item == null)
		{
			Last_ResUIDamage += 1;
			
			if(Last_ResUIDamage == List_ResourceDamage.Count)
				Last_ResUIDamage = 0;

			Resource_Item = List_ResourceDamage[Last_ResUIDamage];
			
		}
		
		// Heal and BloodHP both go through SetHeal; every other type is shown as damage in black.
		if(type == Damage_Type.Heal)
		{
			Resource_Item.SetHeal( target,  type ,   nDamage,  fUseTime);
		}
		else if(type == Damage_Type.BloodHP)
		{
			Resource_Item.SetHeal( target,  type ,   nDamage,  fUseTime);
		}
		else
		{
			Resource_Item.SetDamage( target,  type ,   nDamage,  fUseTime , Color.black);
		}
		Last_ResUIDamage = Resource_Item.Resource_Index + 1;

		if(Last_ResUIDamage == List_ResourceDamage.Count)
			Last_ResUIDamage = 0;
		
	}


	public void Set_ResourceDamage(Unit_Base target, Damage_Type type ,int nDamage, float fUseTime, Color color)
	{
		Resource_UIDamage Resource_Item = null;
		for(int i = Last_ResUIDamage; i < List_ResourceDamage.Count;  i++)
		{
			if(List_ResourceDamage[i].IsUsed) continue;
			Resource_Item = List_ResourceDamage[i];
			break;
		}
		
		if(Resource_Item == null)
		{
			Last_ResUIDamage += 1;
			
			if(Last_ResUIDamage == List_ResourceDamage.Count)
				Last_ResUIDamage = 0;
			
			Resource_Item = List_ResourceDamage[Last_ResUIDamage];
			
		}
		
		// Only the damage path uses the caller's colour; heals ignore it.
		if(type == Damage_Type.Heal)
		{
			Resource_Item.SetHeal( target,  type ,   nDamage,  fUseTime);
		}
		else if(type == Damage_Type.BloodHP)
		{
			Resource_Item.SetHeal( target,  type ,   nDamage,  fUseTime);
		}
		else
		{
			Resource_Item.SetDamage( target,  type ,   nDamage,  fUseTime, color);
		}
		Last_ResUIDamage = Resource_Item.Resource_Index + 1;
		
		if(Last_ResUIDamage == List_ResourceDamage.Count)
			Last_ResUIDamage = 0;
		
	}

	public void Reset()
	{
	}

	
	public void Add_Material(string matNaem, Material mat)
	{
		// Dictionary.Add throws on a duplicate or null name, so each material name can be
		// registered only once.
		Dictionary_Material.Add(matNaem, mat);
	}
	
	public Material Get_Material(string name)
	{
		// A missing name returns null rather than throwing.
		if(Dictionary_Material.ContainsKey(name))
		{
			return Dictionary_Material[name];
		}
		return null;
	}
}
