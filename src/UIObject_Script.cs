/*
 * Holds inspector references for a scripted dialogue screen: fade texture, skip buttons, name and
 * talk labels, left and right characters with bubbles, background and a focus panel.
 */
using UnityEngine;

public class UIObject_Script : MonoBehaviour {
	public UITexture Texture_Fade;
	public GameObject UI_Script_RootObj;
	public GameObject ObjCharacterNameBG;
	public UIButton btnAllSkip;
	public UIButton btnSkip;
	public UILabel txtName;
	public UILabel txtTalk;
	public UISprite SprWait;
	public Control_ChatCharacter Left_Character;
	public Control_ChatCharacter Right_Character;
	public UISprite Obj_Bubble_Left;
	public UISprite Obj_Bubble_Right;
	public UISprite Obj_Bubble_Desc;
	public UITexture Current_BG;
	public UIPanel Root_Focus;
	public UIButton Btn_Focus;
	public Transform Tr_Focus_Hand;
}
