// 초대받기 를 Friend_Status.ImInvite 라고 하자.

public enum Friend_Status : int
{
	/// <summary>
	/// Values run from 0 (ImInvite) to 6 (Ranker). Cancel and Delete carry no note, so their
	/// meaning depends on the code that reads them.
	/// </summary>
	None = -1,
	ImInvite,		// 초대받기
	YourInvite,		// 초대중
	HandShake_Friend, // 서로가 친구
	Platform_Friend, // 플랫폼 친구
	Cancel,
	Delete,
	Ranker,
}

//나 -> 상대방	Friend_Status.ImInvite
//상대방 -> 나	Friend_Status.YourInvite
//이미 친구		Friend_Status.HandShake_Friend
//최근 게임한 친구	Friend_Status.Platform_Friend
