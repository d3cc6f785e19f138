using UnityEngine;

/// <summary>
/// One stage button (Toggle_Stage_00 to Toggle_Stage_09) of the world stage screen. Stages up to
/// Current_Max_Stage are open; a tap on an open stage selects it on the parent screen.
/// </summary>
public class UIControl_StageItem_New : MonoBehaviour
{
	public UIButton Btn_Stage;
	public UISprite Spr_Mark;

	public UIControl_WorldStage Parents_Control;
	public Data_Stage Data;
	public bool IsOpen;

	public void Set_Data(UIControl_WorldStage parents, Data_Stage stage, PlayData_StageLog stageLog)
	{
		Parents_Control = parents;
		Data = stage;

		// 현재 월드에서 도전 가능한 마지막 스테이지까지 열림.
		IsOpen = stage.Stage_Index <= Document.PlayingData.Current_Max_Stage;

		if (Btn_Stage == null)
		{
			Btn_Stage = GetComponent<UIButton>();
		}
		Btn_Stage.isEnabled = IsOpen;

		if (Spr_Mark != null)
		{
			Spr_Mark.Set_ChangeSprite(IsOpen ? "stage_open" : "stage_lock");
		}
	}

	public void OnClick_Stage()
	{
		if (!IsOpen)
			return;

		Parents_Control.Select_Stage(Data);
	}
}
