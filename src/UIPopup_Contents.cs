/*
 * Base for popup contents. Close and Cancel forward to the owning popup's Yes or No handler, play
 * the close sound when IsPopupSound is set, then call OnPanel_Exit. Awake calls OnPanel_Enter, so
 * it runs when UIPopup instantiates the prefab, before Data and ParentsPopup are assigned.
 */
using UnityEngine;

public class UIPopup_Contents : UIControl
{
	public UILabel          Label_Title;
    public UILabel          Label_MainDescription;
    public object Data;
    public UIPopup          ParentsPopup;
    public bool IsPopupSound = false;
    public bool IsBlock = true;

	public virtual void OnClick_Close()
	{
        this.ParentsPopup.OnClick_Yes();
        if(IsPopupSound) Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_004_POPUPCLOSE);
        this.OnPanel_Exit();
    }

    public virtual void OnClick_Cancel()
    {
        this.ParentsPopup.OnClick_No();
        if(IsPopupSound) Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_004_POPUPCLOSE);
        this.OnPanel_Exit ();
    }

    protected virtual void Awake()
    {
        Debug.Log("PopupContents Awake()");
        this.OnPanel_Enter ();
        
    }
}
