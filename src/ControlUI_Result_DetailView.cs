/*
 * Holds three inspector-assigned lists: header labels, text labels and game objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControlUI_Result_DetailView : MonoBehaviour
{
    public List<UILabel> List_Header_Lines;
    public List<UILabel> List_Text_Datas;
    public List<GameObject> List_Objects; 
}
