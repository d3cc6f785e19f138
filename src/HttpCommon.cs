/*
 * Holds plain public-field records with no logic: a result record with a code, two positions,
 * error text and a data string, a version and address record, and a login record.
 */
using UnityEngine;


/// <summary>
/// Unset fields keep the language defaults of 0, false or null.
/// </summary>
public class HttpCommon
{
	public int resultcode;
	public int masterposition;
	public int slaveposition;
	public string errstring; 
	public string data;

}

public class HttpGetVersion
{
	public string url;
	public int version;
	public string BaseApiUrl;
	public string CDN_ROOT;
	public string CDN_IMAGE_ROOT;
	public string IrcServer;
	public bool IsIOSReviewVersion;
}
 
public class HttpGetLoginInfo
{
	public int useridx;
	public string nickname;
	public string pKey;
	public int dailycount;
	public int isdayfirst;
	public int HasOpenPopup;
	public int HasCompletedTour;
	public string LastRefreshTime;
	public int Left_DailyDungeonPlay;
	public int Today_DailyDungeonIndex;
}
