/*
 * Fills one row of the notice popup in one of three layouts: a header title, a text notice, or an
 * event image downloaded from ImageURL. Set_Data turns on only the matching child and sets it up.
 * OnClick_This opens LinkURL when it is set.
 */
using UnityEngine;

public class UIScrollItem_Notice : cUIScrollListBase {
    public GameObject Obj_Title;
    public UIButton Btn_Notice;
    public UIButton Btn_Event;

    public PlayData_NewNotice Current_Data;
    public UILabel Text_Title;
	public UILabel Text_Notice;
	public UILabel Text_Description;
    public UITexture Texture_Event;
    public TweenScale TWScale;

    public bool IsShowDescription = false;
    public UIPlayTween PlayTween;

    public void Set_Data(UIPopup_Contents_Notice popup, PlayData_NewNotice data)
    {
        Current_Data = data;

        Debug.Log("데이터 타입 : " + Current_Data.Type);
        // Header rows use only the title; other rows take the text layout when ImageURL is null or
        // empty.
        if (data.Type == NewNotice_Type.Header)
        {
            Obj_Title.gameObject.SetActive(true);
            Btn_Notice.gameObject.SetActive(false);
            Btn_Event.gameObject.SetActive(false);
            Text_Title.text = data.Title;
        }
        else if (string.IsNullOrEmpty(Current_Data.ImageURL))
        {
            Btn_Notice.gameObject.SetActive(true);
            Obj_Title.gameObject.SetActive(false);
            Btn_Event.gameObject.SetActive(false);

            // With no description, the expand tween is off, and the title gets a link marker when
            // LinkURL is set.
            if (string.IsNullOrEmpty(data.Description))
            {
                Text_Description.text = string.Empty;
                PlayTween.enabled = false;
                if (string.IsNullOrEmpty(data.LinkURL))
                {
                    Text_Notice.text = data.Title;
                }
                else
                {
                    Text_Notice.text = string.Format("{0} ▶ [링크가기]", data.Title);
                }
            }
            else
            {
                // With a description, the button component is switched off and the tween can
                // expand the row. Escaped \n sequences in the text become real line breaks.
                Btn_Notice.enabled = false;
                Text_Description.text = data.Description.Replace("\\n", System.Environment.NewLine);
                PlayTween.enabled = true;
                Text_Notice.text = string.Format("{0} ▼ [펼쳐보기]", data.Title);
                Debug.Log("Height : " + Text_Notice.height);
            }   
        }
        else
        {
            Btn_Event.gameObject.SetActive(true);
            Obj_Title.gameObject.SetActive(false);
            Btn_Notice.gameObject.SetActive(false);
            // The event texture takes the image height. The click box is 1284 wide and 8 taller
            // than the image, and the download asks for 1280 by that height.
            Texture_Event.height = data.ImageHeight;
            BoxCollider boxObj = Btn_Event.GetComponent<BoxCollider>();
            boxObj.size = new Vector3 ((float)1284, (float)(data.ImageHeight+8), 0);
                
            Manager_Icon.Instance.Set_ImageDownload(Texture_Event, Current_Data.ImageURL, 1280, data.ImageHeight);
        }
    }

    public void OnClick_This()
    {
        Debug.Log("THis "+Current_Data.LinkURL);
        if (!string.IsNullOrEmpty(Current_Data.LinkURL))
        {
            Application.OpenURL(Current_Data.LinkURL);
        }
        else if (!string.IsNullOrEmpty(Current_Data.Description))
        {
        }
    }


}
