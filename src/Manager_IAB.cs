/*
 * Handles Android in-app purchases through a Java plugin on the current Unity activity, then
 * confirms them with the game server. Purchase records the product and the cash before purchase,
 * then calls the plugin. Purchase_Result_To_Server sends a Billing_Confirm message and waits on
 * the nNetworkStatus counter until Result_Network settles it. On success Result_Network refreshes
 * open shop popups, clears the stored purchase data and reports analytics. Listeners on the static
 * jobEndProcess and jobFailProcess events learn the outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;


public class Manager_IAB : MonoBehaviour	{
	/// <summary>
	/// Static, so subscribers stay attached whichever instance raises it.
	/// </summary>
	public	static event System.Action<string>	jobEndProcess;
	public	static event System.Action<string>	jobFailProcess;
	public	string	IAB_PID				= string.Empty;
	private	ResultCode result			= ResultCode.Error_Null;
	
	private bool _isInitialized;
	private	AndroidJavaObject AndroidPlugin;
	/// <summary>
	/// Pending-message counter: each send adds the value returned by Send_NetworkMessage and each
	/// result subtracts nMessageID, so 0 means nothing is outstanding.
	/// </summary>
	private	bool isConsumeProcess = false;
	public int pre_Cash = 0;
	private	int	nNetworkStatus = 0;
	
	
	
	#region  Get 컴포넌트	
	private	static	Manager_IAB	m_this = null;
	public	static	Manager_IAB	Instance		{ get { return m_this; } }
	#endregion
	
	
	#region	Unity 함수	
	void Awake () {
        if (Instance != null) {
            Destroy(this.gameObject);
            return;
        }
        
		m_this	= this;
	}
    
    private void OnJobFailProcess(string str)
    {
        if(jobFailProcess != null) {
            jobFailProcess(str);
        }
    }
    /// <summary>
    /// 구매가 완료되었네요.
    /// </summary>
    public void OnJobEndProcess(string str) { 
        if (jobEndProcess != null)
        { 
            jobEndProcess(str); 
        } 
    }

    /// <summary>
    /// Gets UnityPlayer.currentActivity once and stores it as AndroidPlugin. Purchase skips the
    /// plugin call while this is null.
    /// </summary>
    void Start () {
		if (!_isInitialized) {
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			if(jc != null)
			{
				AndroidPlugin = jc.GetStatic<AndroidJavaObject > ("currentActivity");
			}
		}
	}

	#endregion
	#region  인앱 결제	
	/// <summary>
	/// Returns 0 once the purchase call is handed to the Fenverio flow, -1 otherwise; INAPP_ING and
	/// pre_Cash are set before these checks, so even -1 leaves INAPP_ING true.
	/// </summary>
	public int Purchase(string pid, string payloadHash) {
		Debug.Log("Purchase      :" + pid);
		Debug.Log("payloadHash      :" + payloadHash);

        // pre_Cash is later subtracted from the new cash to report how much was bought.
        pre_Cash			= Document.PlayingData.Cash;
		IAB_PID	= pid;
		HttpClientMgr.Instance.INAPP_ING = true; 

        if(Manager_Platform.Instance.FenverioUser == null) {
            return -1;
        }

        Document.UserData.Last_Purchase_PayLoadHash = payloadHash;

        if (Manager_Game.Instance.MarketPlatform == Market_Platform.Android_Ican) {
            if (AndroidPlugin != null) {
                Debug.Log("AndroidPlugin      :" + AndroidPlugin);
                // The plugin gets four arguments: the product id, the platform user's account, the
                // payload hash and the server id as a string.
                AndroidPlugin.Call("GooGle_Inapp_Handler", new object[] { pid, Manager_Platform.Instance.FenverioUser.account, payloadHash, AppsFlyerScript.serverid.ToString()});
            }
            return 0;
            
        } else {
            return -1;
        }
    }



    /// <summary>
    /// Reacts to a billing result by asking the server again for user info and the shop list.
    /// </summary>
    public void Billing_Result_FENVERIO(string str) {
        Debug.Log("Billing_Result_FENVERIO      :" + str);
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.사용자정보);
        HttpClientMgr.Instance.Send_Network_Message(-1, Network_Msg.상점목록);
    }
    	
	public void consumePurchaseFailedEvent(string error) {
		HttpClientMgr.Instance.INAPP_ING = false; 
		OnJobFailProcess(string.Empty);
	}

    /// <summary>
    /// Sends the payload hash saved by Purchase together with the market platform, then polls every
    /// frame until the counter falls back to 0.
    /// </summary>
    public IEnumerator Purchase_Result_To_Server(string str) {
        nNetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Billing_Confirm, Result_Network, Document.UserData.Last_Purchase_PayLoadHash, (int)Manager_Game.Instance.MarketPlatform, "json", "sign");
        while (nNetworkStatus > 0) { yield return 0; }
    }
    
    /// <summary>
    /// Sends nothing; it only waits for messages already pending.
    /// </summary>
    public IEnumerator PurchaseString_Result_To_Server(string purchase) {
        while (nNetworkStatus > 0) { yield return 0; }
    }


	public	void	Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData) {
		Debug.Log(this.name + "Manager_IAB Result_Network : " + msg + ", " + error);
        result = error;

        // A negative ResultCode counts as failure: it shows a server-payment alert and fires the
        // fail event with "ok".
        if (error < 0) {
            Debug.LogWarning("재접속 해. 그래도 안되면 가짜 영수증이야.");

            Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_서버_결제_실패));
            OnJobFailProcess("ok");
        } else {
            if(objResultData != null) {
                Debug.Log("영수증이야." + objResultData.ToString());
            }
                

            if (msg == Network_Message_Type.Billing_Confirm) {
                // Walks List_Popups from the last entry down and refreshes every open Shop popup,
                // not just the top one.
                for(int a = Manager_Popup.Instance.List_Popups.Count-1; a >= 0; a --) {
                    if (Manager_Popup.Instance.List_Popups[a].Contents == Popup_Contents.Shop) {
                        UIPopup_Contents_Shop control = Manager_Popup.Instance.List_Popups[a].ContentsData.GetComponent<UIPopup_Contents_Shop>();
                        if (control) {
                            control.RefreshItemList();
                        }
                    }
                }

                DCAccount.addTag("Purchase", "");	// 인앱결제했음 표기.

				// Clears the pending purchase fields and saves them, so that purchase is not
				// confirmed again.
				Document.UserData.LastPurchaseString = string.Empty;
                Document.UserData.Last_Purchase_PayLoadHash = string.Empty;
                Document.UserData.Last_PID = string.Empty;
                Document.Save_UserData();

                // The reported amount is the change in cash: for example pre_Cash 100 and cash 400
                // report 300.
                Manager_Platform.Instance.Data_eye_coin("Purchase", "Cash", Document.PlayingData.Cash-pre_Cash, Document.PlayingData.Cash);

                string strPID = IAB_PID;
                // Reports a fixed payment amount for each known product id; any other id reports
                // nothing.
                switch (strPID)
                {
                    case "com.icantw.hero.item01":
                        DCVirtualCurrency.paymentSuccess(string.Empty, IAB_PID, 180d, "TWD","Google");
                        break;
                    case "com.icantw.hero.item02":
                        DCVirtualCurrency.paymentSuccess(string.Empty, IAB_PID, 30d, "TWD","Google");
                        break;
                    case "com.icantw.hero.item03":
                        DCVirtualCurrency.paymentSuccess(string.Empty, IAB_PID, 150d, "TWD","Google");
                        break;
                    case "com.icantw.hero.item04":
                        DCVirtualCurrency.paymentSuccess(string.Empty, IAB_PID, 300d, "TWD","Google");
                        break;
                    case "com.icantw.hero.item05":
                        DCVirtualCurrency.paymentSuccess(string.Empty, IAB_PID, 890d, "TWD","Google");
                        break;
                    case "com.icantw.hero.item06":
                        DCVirtualCurrency.paymentSuccess(string.Empty, IAB_PID, 1490d, "TWD","Google");
                        break;
                    case "com.icantw.hero.item07":
                        DCVirtualCurrency.paymentSuccess(string.Empty, IAB_PID, 2990d, "TWD","Google");
                        break;
                }

                string eventID = "Purchase Stage Number";
                // Packs the selected stage into one number: world 2, leveling 1, stage 5 give
                // 2*1000 + 1*100 + 5 = 2105.
                int eventValue = Document.PlayingData.Selected_World * 1000 + Document.PlayingData.Selected_Leveling * 100 + Document.PlayingData.Selected_Stage;
                DCEvent.onEvent(eventID, eventValue.ToString());

                
                // Swaps the account's vip tag from the level held by Manager_Platform to the
                // current VIP level.
                DCAccount.removeTag("vip", Manager_Platform.Instance.Vip_LERVEL.ToString());
                DCAccount.addTag("vip", Document.PlayingData.VIP_Level.ToString());
                OnJobEndProcess("ok");
			}
		}

		// Runs for failures and other message types too, so the wait loops always get the counter
		// back.
		nNetworkStatus -= nMessageID;
    }

    #endregion
}
