/*
 * Fills one shop entry from the package that Document.PlayingData finds for a category and
 * position, showing its title, icon and cost, and passes that package to the parent category when
 * the buy button is clicked. Set_Data must run before OnClick_This, because it sets both NetData
 * and Parents_Control. Set_Button separately switches between a free state and a paid state with a
 * countdown label.
 */
using UnityEngine;

public class UIControl_ShopItem : MonoBehaviour
{
    public bool IsTextOnly;

    public UILabel Text_Title;
    public UILabel Text_Description;
    public UITexture Texture_ShopIcon;

	/// <summary>
	/// 아이템 구매에 들어가는 아이콘
	/// 땅콩인지 다이아인지..
	/// </summary>
	public UITexture Texture_ShopPayIcon;
	public UISprite Spr_PayIcon;
    public UILabel Text_Cost;
	public UIControl_ShopCategory Parents_Control;

	public UIButton Btn_Buy;

	public GameObject Buy;
	public GameObject Free;
	public PlayData_Shop_Package NetData;

	/// <summary>
	/// Countdown value; Set_Button sets it and each time_invoke call lowers it by one.
	/// </summary>
	int time = 0;

    public void Set_Data(UIControl_ShopCategory parents, Shop_Category category, int nPosition)
    {
        // The package is looked up even for text-only items, but only the other branch uses it.
        NetData = Document.PlayingData.Find_ShopPacakage(category, nPosition);
        if (IsTextOnly) {
            // 텍스트로만 되어있는 UI
        }
        else {
			Parents_Control = parents;

            if (Text_Title != null)
            {
                Text_Title.text = NetData.Title;
            }

            // The icon index is zero-padded to five digits, so index 12 gives shop_icon_00012.png.
            string spr_Name = string.Format("shop_icon_{0:00000}.png", NetData.Shop_Icon_Index);
            Manager_Icon.Instance.Set_Resource_Icon(Texture_ShopIcon, spr_Name, parents.IconSize.width, parents.IconSize.height);

			if(Btn_Buy != null)
			{
                        // The count check stops a second Set_Data call on the same item from
                        // adding OnClick_This again, which would send the package to the parent
                        // twice per click.
                        if(Btn_Buy.onClick.Count == 0)
                            Btn_Buy.onClick.Add(new EventDelegate(OnClick_This));
			}
            else
            {
                Debug.LogWarning("Btn Buy is null");
            }
            
            // Only Monthly_Pay and Cash packages get a currency prefix. Both market branches
            // choose it by LanguageIndex: 0 gives a backslash prefix and 1 a dollar sign. Any
            // other index leaves Text_Cost as it was.
            if (NetData.Category == Shop_Category.Monthly_Pay || NetData.Category == Shop_Category.Cash) {
                if (Manager_Game.Instance.MarketPlatform == Market_Platform.iOS_AppStore )
				{
						if (Manager_Game.Instance.LanguageIndex == 0) {
                            Text_Cost.text = string.Format("\\ {0:#,###,###}", NetData.Cost);
                        } else if (Manager_Game.Instance.LanguageIndex == 1) {
                            Text_Cost.text = string.Format("$ {0:#,###,###}", NetData.Cost);
						}
				}
                else {
                    if (Manager_Game.Instance.LanguageIndex == 0) {
                        Text_Cost.text = string.Format("\\ {0:#,###,###}", NetData.Cost);
                    } else if (Manager_Game.Instance.LanguageIndex == 1) {
                        Text_Cost.text = string.Format("$ {0:#,###,###}", NetData.Cost);
                    }
                }
            }
            else
            {
                // The custom format groups thousands, so 12000 shows as 12,000; with only #
                // digits, a cost of 0 renders as an empty string.
                Text_Cost.text = string.Format("{0:#,###,###}", NetData.Cost);
            }
        }
    }

	/// <summary>
	/// A start time of 0 or less shows Free; a positive one shows Buy. On app version 1009 or later
	/// it also starts the countdown in Buy's child named "1009".
	/// </summary>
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
				// time_invoke is called by name, first after 0.01 seconds and then every 10
				// seconds, so renaming it breaks the countdown.
				InvokeRepeating("time_invoke",0.01f,10f);
			}
		}
    }

	public void time_invoke(){
		time--;
		// Shows minutes and zero-padded seconds; for example, 125 becomes 124 after the decrement
		// and displays as 2:04.
		Buy.transform.Find("1009").transform.Find("time").gameObject.GetComponent<UILabel>().text = (time/60)+":"+string.Format("{0:00}",time%60);
	}

	void LateUpdate () {
    }

	public void OnClick_This()
	{
        Debug.Log(NetData.Cost);
        Debug.Log(NetData.PID);
        // Parents_Control is only set in Set_Data's non-text-only branch, so this call depends on
        // that branch having run.
        Parents_Control.Buy_Package(NetData);
        
	}
}
