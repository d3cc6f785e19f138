using System.Collections.Generic;

public enum Friend_List_Type : int
{
	None = -1,	// 받지도 신청하지도 않은 준비단계 
	List,		// 진짜 친구
	/// <summary>
	/// The explicit 2 matches what the implicit count would give anyway (List is 0). Recommend
	/// follows as 3 and Find as 4.
	/// </summary>
	Request = 2,		// 친구신청목록 : 받은거보내는거 2종류다
	Recommend,	// 추천 친구
	Find,		// 친구찾기
}
