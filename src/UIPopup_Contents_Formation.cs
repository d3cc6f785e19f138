using UnityEngine;


/// <summary>
/// 진형 팝업.
/// </summary>
public class UIPopup_Contents_Formation : UIPopup_Contents
{
}
