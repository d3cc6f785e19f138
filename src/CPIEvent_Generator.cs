using UnityEngine;

public class CPIEvent_Generator : MonoBehaviour
{
	/// <summary>
	/// Set after the first call even when the platform is not Play Store or the activity is
	/// missing, so later calls never retry the plugin calls.
	/// </summary>
	public bool IsInit;
	private AndroidJavaObject AndroidPlugin;

	
	public void Init ()
	{
		if (IsInit == true) 
			return;
		
		if (Manager_Game.Instance.MarketPlatform == Market_Platform.Android_PlayStore)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			if (jc != null)
				AndroidPlugin = jc.GetStatic<AndroidJavaObject>("currentActivity");
			
			if (AndroidPlugin != null)
			{
				Debug.Log("CPI Event Init");
				AndroidPlugin.Call("RunNas");
				AndroidPlugin.Call("StartPartytrack");
			}
		}	
		
		IsInit = true;
	}
}
