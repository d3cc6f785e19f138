using System;
// 구조체나 Class를 정의합니다.


[Serializable] // 유니티 인스펙터에서 보여줄 수 있게합니다.
public class PlayData_Notice
{
    
    /// <summary>
    /// 공지사항 고유번호
    /// </summary>
    public int ID = -1; //ID
    
    /// <summary>
    /// 출력 순위
    /// </summary>
    public int Ordre = -1; //순위

    /// <summary>
    /// 타이틀
    /// </summary>
    public string Title; //타이틀

    /// <summary>
    /// 내용
    /// </summary>
    public string Description; //내용

    /// <summary>
    /// 링크url
    /// </summary>
    public string LinkUrl; //Url

    /// <summary>
    /// 이미로빌 사진url
    /// </summary>
    public string ImageUrl; //이미지

    /// <summary>
    /// Tells whether the notice links to a URL.
    /// </summary>
    public bool IsUrl;

    /// <summary>
    /// 공지사항 종류
    /// </summary>
    public Notice_Type Type = Notice_Type.None;

    /// <summary>
    /// 시작일
    /// </summary>
    public DateTime StartTime = new DateTime(1980,1,1,0,0,0);  //노출시작

    /// <summary>
    /// 종료일
    /// </summary>
    public DateTime EndTime = new DateTime(1980, 1, 1, 0, 0, 0); //노출 끝
}

/// <summary>
/// A daily event entry. StartTime and EndTime default to 1980-01-01 until they are filled in.
/// </summary>
[Serializable]
public class PlayData_DailyEvent
{
    public DailyEvent_Type Type = DailyEvent_Type.None;
    /// <summary>
    /// -1 means the count has not been set.
    /// </summary>
    public int Count = -1;
    public string Title = string.Empty;
    public DateTime StartTime = new DateTime(1980, 1, 1, 0, 0, 0);
    public DateTime EndTime = new DateTime(1980, 1, 1, 0, 0, 0);
}

/// <summary>
/// An entry for the newer notice list. Order sets its display position.
/// </summary>
[Serializable]
public class PlayData_NewNotice
{
    public NewNotice_Type Type = NewNotice_Type.None;

    public int Order = -1;

    public string Title = string.Empty;
    public string Description = string.Empty;

    public string ImageURL = string.Empty;
    /// <summary>
    /// The default image height is 200 unless the data gives another value.
    /// </summary>
    public int ImageHeight = 200;

    public string LinkURL = string.Empty; //Url
}
