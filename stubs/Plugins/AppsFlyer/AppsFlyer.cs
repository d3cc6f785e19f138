// Stand-in for AppsFlyer (install/event tracking SDK): inert.
using System.Collections.Generic;
using UnityEngine;

public class AppsFlyer
{
	public static void trackEvent(string eventName, string eventValue) { }
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) { }
	public static void setCustomerUserID(string id) { }
	public static void setCurrencyCode(string currencyCode) { }
}

public class AppsFlyerScript : MonoBehaviour
{
	public static int serverid;
}
