/*
 * Connects the shared platform manager to the current Android activity through Java calls. Awake
 * caches that activity, Init marks the manager ready and starts login, and the exit request either
 * pauses or resumes a battle or asks Java to show an exit popup.
 */
using UnityEngine;


public class Manager_Platform_Android : Manager_Platform
{
	AndroidJavaClass  jc;
	AndroidJavaObject jo;

	protected void Awake()
	{
		Debug.Log("Manager_Platform_Android Awake()");
		jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		Debug.Log("jc");
		// Every Java call below goes through jo, so Awake must run before Init, Login or the exit
		// and push calls.
		jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		Debug.Log("jo");
	}
		
	// Use this for initialization
	public override void Init()
	{
		IsInit = true;
		Login();
	}

	public override void Reset_UserData()
	{
		IsInit = false;
		base.Reset_UserData();
	}

	public override void Show_AskExitPopup()
	{
		Debug.Log("Manager_Game.Instance.m_CurrentState      " + Manager_Game.Instance.m_CurrentState);

		// In battle, the exit request toggles pause instead: an unpaused stage is paused, and a
		// paused one is resumed through its popup.
		if (Manager_Game.Instance.m_CurrentState == Game_State.Battle)
		{
			Debug.Log("Manager_Stage.IsPause      " + Manager_Stage.IsPause);
			if (Manager_Stage.IsPause == false) Manager_Stage.Instance.OnClick_Pause();
			else Manager_StagePopup.Instance.Popup_Pause.OnClick_Resume();
		}
		else
		{
			jo.Call("Show_AskExitPopup");
		}
	}

	public override void Regist_Push()
	{
		Debug.Log("Java Call Regist_Push()");
		jo.Call("RegistGCM");
	}

	public override void Login()
	{
		Debug.Log("Manager_Platform_Android Call Login()");
		// The status is set to Logout before the Java login call is made.
		LoginStatus = Platform_Login_Status.Logout;
		jo.Call("Fenverio_Login_Handler", "0");
	}

	public override void Logout()
	{
		Manager_Chatting.Instance.Stop();
		LoginStatus = Platform_Login_Status.Logout;
		Reset_UserData();
		// Logout restores the root-based API endpoint before the logo scene reloads.
		Global.BaseApiUrl = Global.BaseRootUrl + "__api_100/request.php";
		GameObject.Destroy(Control_Title.Instance);
		Application.LoadLevel("Scene_Logo");
		Debug.Log("Manager_Platform_Android.Logout()");
	}

	public override void Unregist_Push()
	{
		Debug.Log("Java Call Unregist_Push()");
	}

	public override void Get_PushID()
	{
		Debug.Log("Get_PushID Android");
	}
	public override void Result_GetPushID(string msg)
	{
		base.Result_GetPushID(msg);
	}
}
