/*
 * Stage-entry popup that keeps the stage and world data and its parent control. Play starts the
 * parent's battle first and then closes the popup.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class UIPopup_Contents_Stage_Enter : UIPopup_Contents
{
    public Data_Stage StageData;
    public Data_World WorldData;
    public UIControl_WorldStage Parents;
    public List<UIScrollItem_Unit> List_UnitItems = new List<UIScrollItem_Unit>();

    public void Init_Popup(Data_Stage data)
    {
    }

    public void OnClick_PlayGame()
    {
        Parents.Start_Battle_Stage();
        OnClick_Close();
    }
}
