/*
 * Displays one attendance-calendar day. SetActive shows or hides the body and binds a container,
 * then UpdateUIs fills the day label and reward icon. A day is marked claimed when its index is at
 * or below the player's attendance count. Only the current day plays a sound and a checkmark
 * animation, and only when isFirst is true.
 */
using UnityEngine;

public class UIControl_CalendarItem : MonoBehaviour
{
    public AnimatedAlpha        Body_AlphaAnim;
    public GameObject           Checkmark;
    public UITexture            Tex_Icon;
    public UILabel              Label_Day;
    public UILabel              Label_Reward;
    public PlayData_Calendar_Container Container;

    public void SetActive(bool state, PlayData_Calendar_Container container)
    {
        Body_AlphaAnim.gameObject.SetActive(state);
        Container = container;
    }

    public void UpdateUIs(bool isFirst)
    {
        if (Body_AlphaAnim.gameObject.activeSelf)
        {
            Label_Day.text = TranslateMessage.Format(Message_Translate.Info_AttendanceCount, Container.Idx);

            var items = Document.AppData.SaveCalendar.Get_ListItems(Container.Idx);
            // Every reward writes to the same icon and label, so with several rewards only the
            // last one stays visible.
            for (int i = 0; i < items.Count; i++)
            {
                Manager_Icon.Instance.Set_IconByRewardType(Tex_Icon, items[i].Type, items[i].Item_Index, 100, 100);
                Label_Reward.text = string.Format("x{0}", items[i].Item_Count);
            }

            if (Container.Idx < Document.PlayingData.AttendanceCount)
            {
                Checkmark.SetActive(true);
                Body_AlphaAnim.alpha = 0.5f;
            }
            else if (Container.Idx == Document.PlayingData.AttendanceCount)
            {
                Checkmark.SetActive(true);
                Body_AlphaAnim.alpha = 0.5f;
                // isFirst limits the sound and tween to the first display, so later refreshes do
                // not replay them.
                if (isFirst)
                {
                    Manager_Sound.Instance.PlaySound(SOUND_EFFECT.SND_UI_047_CC);
                    // ScaleFrom starts the checkmark at three times its scale and returns it to
                    // its set scale over 0.8 seconds.
                    iTween.ScaleFrom(Checkmark, iTween.Hash("x", 3.0d, "y", 3.0d, "time", 0.8f, "easetype", "easeInQuint",
                        "oncomplete", "OnCompleteScaling"));
                }
            }
            else
            {
                Checkmark.SetActive(false);
                Body_AlphaAnim.alpha = 1.0f;
            }
        }
        else
        {
            // A hidden body always resets to the unclaimed look.
            Checkmark.SetActive(false);
            Body_AlphaAnim.alpha = 1.0f;
        }
    }

    public void OnCompleteScaling()
    {

    }
}
