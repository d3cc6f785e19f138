/// <summary>
/// Five mode strings, each with the same text as one constant in WebApiInfo, such as SET_TEAM_HERO.
/// </summary>
public static class WebApiProtocol_Kor
{
    public const string 팀영웅설정 = "SET_TEAM_HERO";
    public const string 받기_공지목록 = "GET_NOTICE_LIST";
    public const string 받기_새로운_공지목록 = "GET_NEW_NOTICE_LIST";
    public const string 받기_에너지정보 = "GET_ENERGY_INFO";
    public const string 받기_정보갱신 = "GET_REFRESH_LIST";
}
