using System;

/// <summary>
/// HttpClientMgr 가 요청마다 붙이는 접속 정보.
/// userIdx 는 로그인 응답의 useridx, sessionKey 는 로그인 응답의 pKey 로 채워진다.
/// </summary>
[Serializable]
public class Data_NetUser
{
	public int userIdx = 0;
	public string uuid = string.Empty;
	public string sessionKey = string.Empty;
}
