using UnityEngine;

/// <summary>
/// Stage entry of the stage-list popup (UIPopup_Contents_Stage.List_StageItems). That popup is
/// never opened and nothing reads these entries, so the class holds no members.
/// </summary>
public class UIControl_StageItem : MonoBehaviour
{
}
