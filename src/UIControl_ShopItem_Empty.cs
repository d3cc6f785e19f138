/*
 * Icon-only shop entry. Set_Data stores the parent and the package and loads its icon. Set_Button
 * toggles Free against Buy with the same countdown as the full shop item. OnClick_This sends the
 * package to the parent's Buy_Package10 instead of Buy_Package.
 */
using UnityEngine;

public class UIControl_ShopItem_Empty : MonoBehaviour
{
    public UITexture Texture_ShopIcon;
    public PlayData_Shop_Package NetData;

    public UIControl_ShopCategory Parents_Control;

    public GameObject Buy;
	public GameObject Free;

	int time = 0;

    public void Set_Data(UIControl_ShopCategory parents, Shop_Category category, int nPosition)
    {
        Parents_Control = parents;
        NetData = Document.PlayingData.Find_ShopPacakage(category, nPosition);

        string spr_Name = string.Format("shop_icon_{0:00000}.png", NetData.Shop_Icon_Index);
        Manager_Icon.Instance.Set_Resource_Icon(Texture_ShopIcon, spr_Name, parents.IconSize.width, parents.IconSize.height);
    }

	public void Set_Button(int _starttime){

		if(0 >= _starttime){
			Free.SetActive(true);
			Buy.SetActive(false);
		}else{
			Free.SetActive(false);
			Buy.SetActive(true);
			time = _starttime;

			if(Manager_Game.Instance.AppVersion >= 1009){
				Buy.transform.Find("1009").gameObject.SetActive(true);
				// Same schedule as the full item: the first tick comes after 0.01 seconds, then
				// one every 10 seconds, with time_invoke called by name.
				InvokeRepeating("time_invoke",0.01f,10f);
			}
		}
    }

	public void time_invoke(){
		time--;
		// For example, time 61 becomes 60 and shows 1:00.
		Buy.transform.Find("1009").transform.Find("time").gameObject.GetComponent<UILabel>().text = (time/60)+":"+string.Format("{0:00}",time%60);
	}

    public void OnClick_This()
    {
        Debug.Log("OnClickGamble_10()=================================================================");
        Debug.Log(NetData.PID);
        Parents_Control.Buy_Package10(NetData);
    }
}
