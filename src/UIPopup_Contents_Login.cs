/*
 * Login popup contents that add only an empty Awake to UIPopup_Contents.
 */
using UnityEngine;

public class UIPopup_Contents_Login : UIPopup_Contents
{
	void Awake()
	{
	}
}
