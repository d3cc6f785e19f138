/*
 * Popup contents type with an empty Awake and no other members.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class UIPopup_Contents_Timer : UIPopup_Contents
{
    private void Awake()
    {
    }
}
