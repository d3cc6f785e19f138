using UnityEngine;



/// <summary>
/// Popup that sends a typed coupon code to the server after a yes/no confirmation.
/// </summary>
public class UIPopup_Contents_Use_Coupon : UIPopup_Contents
{
	#region 변수
	
	public UIInput 	Input_Coupon;			// 쿠폰을 입력받는 인풋 필드
	public UIButton Btn_Submit;				// 제출버튼

	public int NetworkStatus;				// 네트워크 왕래
	
	
	#endregion

	#region 기본함수

	public override void OnPanel_Enter()
	{
		base.OnPanel_Enter();

		// Stays disabled until the input fires its submit event.
		Btn_Submit.isEnabled = false;		// 내용이 갱신되야만 버튼이 눌리기 때문에 초기 버튼상황은 비활성화
	}
	
	public void OnSubmit_Coupon()			// OnSubmit() 이벤트함수, 인풋필드를 갱신하여 버튼이 눌려 질 수 있도록 한다
	{
		Btn_Submit.isEnabled = true;
	}
	
	private void Delegate_Popup_Yes(UIPopup popup)
	{
		// Guards against a second confirmation sending the code twice.
		if (NetworkStatus > 0) return;

		Debug.Log("쿠폰 사용" + Input_Coupon.value);

		NetworkStatus += Manager_Network.Send_NetworkMessage(Network_Message_Type.Recv_Coupon_Code, new Network_Result(Result_Network), Input_Coupon.value);
	}
	
	
	#endregion

	#region 네트워크 통신

	public void Result_Network(Network_Message_Type msg, ResultCode error, int nMessageID, object objResultData)    
	{
		Debug.Log(name + " Result_Network : " + msg + ", " + error + ", " + nMessageID + ", " + objResultData);
		
		// Non-negative codes close the popup and show the success alert; other codes leave it
		// open.
		if(error >= 0)
		{
			switch(msg)
			{
			case Network_Message_Type.Recv_Coupon_Code:
				OnClick_Close();
				Manager_Popup.Create_Alert(TranslateMessage.Write(Message_Translate.알림_쿠폰_성공));			// 처리완료 안내 팝업
				
				
				break;
			}
		}
		NetworkStatus -= nMessageID;
	}


	public void OnClick_Submit()			// 제출버튼이 눌리면 네트워크 통신
	{
		if(NetworkStatus == 0)
		{
			Manager_Popup.Create_YesNo(Popup_Size.Small, new Delegate_Popup(Delegate_Popup_Yes), null, TranslateMessage.Write(Message_Translate.질답_쿠폰_사용));
		}

	}
	
	#endregion

	public void OnClick_Cancle()			// 닫기버튼이 눌리면 
	{
		OnClick_Close();
	}
}
