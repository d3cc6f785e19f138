/*
 * A simpler result row with a hero icon, level and experience bar. Start creates the icon,
 * Set_Data records the starting level, and Set_Progress moves the bar and lights the mark once the
 * level rises above that start. Set_Data depends on Start having already created the icon.
 */
using UnityEngine;

public class UIItem_ResultUnit : MonoBehaviour {
    public UIProgressBar Progress_Exp;
    public UILabel Text_Progress;
    public UILabel Text_Level;
    public UISprite Spr_Mark;

    public UIScrollItem_Unit ControlUI_Unit;
    public PlayData_Hero PlayData;
    public int StartLevel = -1;

    void Start()
    {
        GameObject obj = NGUITools.AddChild(gameObject, Manager_Resource.Instance.Prefab_UI_Unit.gameObject);
        ControlUI_Unit = obj.GetComponent<UIScrollItem_Unit>();
        ControlUI_Unit.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    public void Set_Data(PlayData_Hero hero, int startLevel)
    {
        PlayData = hero;
        StartLevel = startLevel;
        ControlUI_Unit.Set_Data(null, PlayData, false, false);
        Spr_Mark.alpha = 0f;
        Text_Level.text = StartLevel.ToString();
    }

    public void Set_Progress(float fValue, int nLevel)
    {
        if (StartLevel < nLevel)
        {
            Spr_Mark.alpha = 1f;
        }
        Text_Level.text = nLevel.ToString();
        // Only exactly 30 counts as capped here; every other level shows the fraction as a
        // percentage.
        if (nLevel == 30)
        {
            Progress_Exp.value = 1f;
            Text_Progress.text = string.Format("MAX", fValue);
        }
        else
        {
            Progress_Exp.value = fValue;
            Text_Progress.text = string.Format("{0:P0}", fValue);
        }
    }
}
