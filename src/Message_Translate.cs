public enum Message_Translate : int
{
	/// <summary>
	/// Message keys. All values are implicit, so each key's number is its position: VIP_GoldAdd is
	/// 0, VIP_ForceHeroAdd is 8 and Info_NoBuff is 9. Inserting, removing or reordering a member
	/// renumbers every later key, so append new keys at the end.
	/// </summary>
	None = -1,

	/// <summary>
	/// Same names as the VIP entries in Item_Type, but here they number 0 to 8, while there they
	/// number 201 to 209. Convert between them by name, not by casting.
	/// </summary>
	VIP_GoldAdd,	// VIP 혜택 건물 상승
	VIP_ExpAdd,	// VIP 혜택 경험치 상승
	VIP_SearchCapAdd,	// VIP 혜택 수색 횟수 상승
	VIP_ItemInvenAdd,	// VIP 혜택 장비 수납 상태 증가
	VIP_HeroInvenAdd, 	// VIP 혜택 영웅 수납 상태 증가 
	VIP_EnergyCapAdd,	// YIP 혜택 전투 애너지 상한 상승
	VIP_TicketCapAdd,	// VIP 혜택 언덕
	VIP_SearchTimeDis,	// VIP 혜택 수색시간 증가
	VIP_ForceHeroAdd,	// VIP 혜택 용병 레벨 상한 증가
	Info_NoBuff,

	/// <summary>
	/// Implicitly 10. Every later member keeps counting upward from here.
	/// </summary>
	Info_NotEnoughHeroInven,	// 용병 수납 상태 부족
	Info_NotEnoughGem,	// 보석 부족
	Info_NotEnoughHonorPoint,
	Info_CompletePurchasing,	// 구매 완료
	Info_CompleteIAP,	// 구매 완료(인앱)
	Alert_Kakao_ExceedInvitation,	// 초대 시간 만료
	Alert_Kakao_Reinvited,
	Alert_Kakao_BlockedFriend,
	Alert_Kakao_NotRegistedFriend,
	Alert_Kakao_UnregistedFriend,
	Alert_Kakao_CannotFindFriend,
	Alert_Kakao_Error,
	Alert_Kakao_Maintenance,	// 점검 중(카톡)

	Info_Kakao_SuccessInvitation,	// 초대 완료 메세지
	Info_NeededHonorPoint,

	YesNo_Kakao_Invitation,	// 친구 초대
	Info_AttendanceCount,
	Info_CheckVersion,	// 버전 체크중
	Info_LatestVersion,	// 최신 버전
	Info_SuccessCheckingVersion,	// 버전 체크 통과
	Info_FailCheckingVersion,	// 버전 체크 실패
	Info_NetworkError,	// 네트워크 에러
	Info_StartGame,	// 게임 시작
	Info_EmptyNews,	// 공지사항 없음
	Info_EmptyMail,	// 메일 없음
	Info_AcceptAllMail,	// 메일 전체 수령 완료
	YesNo_NotEnoughHeroInven_Expand,
	YesNo_NotEnoughEquipInven_Expand,
	Info_GetHero_FromItem,
	YesNo_Unregist,
	Info_EnterChat,	// 채팅참여중
	Info_SuccessCombination,	// 합성 결과
	Info_SelectCombination,	// 합성 대상 선택
	Info_Combine_NotEnoughGold,	// 합성에 필요한 골드 부족
	/// <summary>
	/// Alert_Combime_RemovedEquip further down is a separate member with its own number, not an
	/// alias of this one.
	/// </summary>
	Alert_Combine_RemovedEquip,
	YesNo_DismissHero,	// 파티해제
	Info_Dismiss_Success,	// 파티해제 결과
	Info_PassiveSkill,			// 패시브(장비효과)
	Info_Cooltime,	// 쿨타임 정보
	Alert_Colo_NotEnoughTicket_Main,	// 콜로세움 티켓 부족
	Alert_TimeAttack_NotEnoughTicket_Main,
	Alert_Tower_NotEnoughTicket_Main,
	Alert_NotEnoughEnergy_Main,	// 에너지부족
	Alert_NotEnoughHeroInven_Main,	// 영웅슬롯 부족
	Alert_NotEnoughEquipInven_Main,	// 장비슬롯 부족
	Info_ClearFail,	// 클리어 실패
	Info_NotEnough,	// 부족

	Info_TowerFloor,	// 시련의탑 층
	Info_Ranking,	// 순위
	Info_ContinuousWinBonus,	// 연승 보너스 수령
	Info_ContinuousWin,	// 연승 보너스
	Info_Combine_SelectMaterial,	// 합성 재료 선택
	Info_Arrange_Fail_Tour,	// 원정중
	Info_Dismiss_Fail_Tour,	// 원정중인 용병은 파티해제할 수 없음
	Info_Dismiss_Fail_Party,	// 파티중인 용병은 파티해제할 수 없음
	Info_Combine_Fail_Party,	// 파티중인 용병은 합성할수 없음
	Info_Combine_Fail_Level,	// 만랩용병은 합성할 수 없음
	Info_Combine_Fail_ForceMax,	// 최대전투력 용병과는 합성할 수 없습니다.
	Alert_Combime_RemovedEquip,	// 불가] 합성 재료의 장비를 합성 전에 해제해 주세요.
	Info_Combine_Fail_NotEnoughForce,	// 전투력이 부족해서 합성할 수 없음
	Info_RemovedEquip_Fail_NotEnoughInven,	// 장비 보관 상태 부족
	Info_RemovedEquip_Success,	// 장비 해제 완료

	YesNo_ResetGame,	// 초기화 하시겠습니까?
	Info_Boss_Button_Attack,	// 공격 가즈아!
	Info_Boss_Button_Defense,	// 방어 가즈아!
	Info_Boss_Button_AllAttack,	// 원정대 공격 가즈아!
	Info_Boss_Button_Retreat,	// 퇴각 가즈아!
	Info_Enter_Channel,	// 채팅에 참여합니다.
	Info_Enter_GuildChannel,	// 길드 채팅에 참여합니다.
	Info_GetHero_Success,
	Info_Force_Success,	// 전투력 상승!
	Info_Force_Bonus,	// 전투력 보너스 적용!
	Info_Combine,	// 합성하기
	Info_GetHero,
	Info_HeroInfo,	// 용병 정보
	Info_Cancel,	// 취소

	YesNo_SellEquip,	// 장비 판매 안내!
	Info_SellEquip_Success, 	// 장비 판매 완료!
	Info_Nickname_Fail_Space,	// 닉네임 설정 실패! (빈칸 입력), 띄어쓰기가 포함된 닉네임은 사용하실 수 없습니다.
	Info_Nickname_Fail_KEN,	// 띄어쓰기가 포함된 닉네임은 사용하실 수 없습니다.
	Info_Nickname_Fail_Length,	// 닉네임은 영문과 숫자로만 조합된 5글자~12글자 이내로 입력하세요!
	Info_Nickname_Fail_Word,	// 닉네임에 사용할 수 없는 단어가 포함되어 있습니다.
	YesNo_SetNickname,	// 닉네임 설정 안내
	Info_Shop,	// 상점으로 이동합니다!
	Info_Pup,	// 인증 참여!
	YesNo_GetHero_NotEnoughGem_Charge,	// 용병 뽑기에 필요한 보석이 부족합니다. 충전 하시겠습니까?

	YesNo_GetHeroPremium,	// 프리미엄 용병 뽑기 실행
	YesNo_GetHeroNormal,	// 용병 뽑기 실행
	Info_GetHeroPremium,	// 프리미엄 용병 뽑기 결과
	Info_GetHeroNormal,	// 일반 용병 뽑기 결과
	YesNo_Purchase,	// 구매하시겠습니까?//구매확인

	/// <summary>
	/// Korean-named keys still take the next implicit numbers, continuing directly from
	/// YesNo_Purchase.
	/// </summary>
	표시_등장용병,
	표시_합성_확률100,
	알림_합성_실패_장비,
	질답_합성_장비_진행,
	알림_강화_제한,
	알림_강화_실패_확률증가,
	알림_강화_실패_등급,
	알림_강화_실패_골드,
	질답_강화_강화된용병,
	질답_강화_장비_진행,
	알림_강화_실패_장비,
	알림_강화_재료_선택,
	질답_쿠폰_사용,
	알림_쿠폰_성공,
	표시_VIP_혜택,
	알림_장비_비교준비,
	표시_재료,
	알림_장비강화_대상,
	알림_장비강화_실패_등급,
	표시_해제,
	표시_장비부위,
	표시_층,
	표시_파티참가중,
	표시_대기중,
	표시_님이,
	표시_장비습득,
	표시_신청완료,
	표시_친구신청,
	표시_최종접속,
	표시_초대완료,
	표시_초대불가,
	표시_친구초대,
	표시_요청거부,
	표시_요청수락,
	표시_친구삭제,
	표시_애너지보내기,
	표시_애너지_재전송_시간,
	표시_위,
	표시_가입취소,
	표시_가입신청,
	표시_가입거절,
	표시_가입수락,
	표시_강퇴,
	표시_길드마스터,
	질답_길드원추방,
	표시_구현중,
	표시_기한없음,
	표시_보상받기,
	표시_진행중,
	표시_미지원,
	표시_미참가,
	질답_티켓부족_상점,
	질답_티켓부족_보스_용병단0_진행,
	질답_티켓부족_보스_용병단1_진행,
	표시_PVP_순위,
	알림_정보받는중,
	알림_친구없음,
	알림_빈_콜로세움,
	알림_탐험_시작,
	알림_탐험_보상,
	경고_에너지부족_상점,
	
	표시_탐험1_오픈,
	표시_탐험2_오픈,
	표시_탐험3_오픈,
	표시_탐험4_오픈,
	표시_탐험,
	표시_숲탐험,
	표시_용암탐험,
	표시_빙산탐험,
	표시_용의둥지탐험,
	
	표시_탐험_완료,
	표시_탐험_완료중,
	표시_친구목록,
	표시_초대한친구,
	표시_카톡친구,
	알림_카톡친구없음,
	알림_친구검색조건,
	알림_에너지_전송_성공,
	알림_친구신청_성공,
	표시_친구신청_건,
	알림_친구초대_성공,
	표시_추천친구,
	표시_검색,
	알림_검색결과없음,
	알림_미션_성공,
	표시_월드맵,
	표시_모험하기,
	표시_보스레이드,
	표시_콜로세움,
	표시_시련의탑,
	표시_용병탐험,
	알림_보스생성,
	표시_닉네임,
	
	알림_길드생성_실패_가입신청중,
	알림_길드생성_실패_골드,
	표시_길드명_입력,
	질답_길드생성,
	알림_길드명입력_실패_길이,
	알림_길드명입력_실패_문자,
	알림_길드생성_성공,
	알림_길드검색_실패_문자,
	알림_길드검색_실패,
	알림_길드가입_성공,
	알림_길드가입_신청,
	알림_길드가입_취소,
	알림_길드가입_취소_성공,
	질답_길드가입_비공개,
	질답_길드가입_가입승인,
	질답_길드가입_즉시,
	알림_길드가입_실패_이미신청,
	표시_길드원수,
	
	표시_초대보상,	
	표시_초대보상_골드,
	표시_초대보상_수정,
	
	알림_서버_결제_실패,
	알림_결제_취소,
	알림_결제_에러,
	알림_소모_실패,
	
	표시_주점_오픈_목표,
	표시_승급관_오픈_목표,
	표시_탐험_오픈_목표,
	표시_콜로세움_오픈_목표,
	표시_출석보상,
	알림_합성조건,
	경고_장비착용,
	알림_용병없음,
	알림_탐험_용병없음,
	알림_강화_용병없음,
	알림_합성_용병없음,
	표시_길드_오픈_목표,
	Info_GetHero_Map,
	Info_Resource_Download,
	Info_Resource_Unpack,
	Info_Resource_Load,
	Alert_Chatting_Prohibit,
	Info_Monthly_Remained,
	Info_Tower_RemainedTime,
	Info_Open_Tower,
	표시_타임어택,
	
	표시_길드원정보,
	표시_공지수정,
	표시_가입관리,
	표시_길드해체,
	표시_길드메뉴,
	표시_길드탈퇴,
	표시_길드정보,
	표시_길드순위,
	표시_길드레이드,
	표시_길드스킬,
	표시_새가입신청없음,
	
	알림_길드해체확인,
	알림_길드해체실행,
	알림_길드해체권한,
	알림_길드해체인계,
	알림_길드공지수정확인,
	알림_길드공지수정완료,
	알림_수정완료,
	알림_길원추방,
	알림_길드탈퇴,
	알림_길드해체,
	알림_길드공지길이제한,
	표시_길드관리,
	알림_친구_성공,
	알림_이벤트팝업_종료,
	알림_게스트모드결제,
	Info_Nickname_Fail_FirstNum,
	Info_AcceptMail_EnergyTicket,
	Info_AcceptMail_GoldGem,
	Info_AcceptMail_ETC,
	알림_초강실패_등급,
	표시_초강실패_강화,
	표시_초강실패_초월,
	표시_초강_가능,
	표시_초강_재료선택,
	표시_특영실패_팀편성,
	표시_특영실패_투어,
	표시_특영실패_골드,
	표시_특영,
	표시_초강실패_장비,
	표시_초강실패_골드,
	알림_강화_실패_탐험,
	
	/// <summary>
	/// Stat labels. Each _Pvalue and _Value variant is a separate key.
	/// </summary>
	표시_공격력,
	표시_방어력,
	표시_체력,
	표시_방어력관통,
	표시_공격속도,
	표시_치명타확률,
	표시_치명타대미지증가,
	표시_치명타대미지감소,
	표시_회복량증가,
	표시_버프시간증가,
	표시_디버프시간감소,
	표시_치명타확률저항,
	표시_쿨타임감소,
	표시_스킬대미지증가,
	표시_이동속도증가,
	표시_공격력_Pvalue,
	표시_공격력_Value,
	표시_방어력_Pvalue,
	표시_방어력_Value,
	표시_체력_Pvalue,
	표시_체력_Value,
	표시_방어력관통_Pvalue,
	표시_공격속도_Pvalue,
	표시_치명타확률_Pvalue,
	표시_치명타대미지증가_Pvalue,
	표시_치명타대미지감소_Pvalue,
	표시_회복량증가_Pvalue,
	표시_버프시간증가_Pvalue,
	표시_디버프시간감소_Pvalue,
	표시_치명타확률저항_Pvalue,
	표시_쿨타임감소_Pvalue,
	표시_스킬대미지증가_Pvalue,
	표시_이동속도증가_Fvalue,
	알림_초강_용병없음,
	질답_길드탈퇴,
	
	질답_메뉴로,
	질답_월드맵으로,
	
	표시_무기한,
	
	/// <summary>
	/// Single units, then two-unit pairs, then "ago" forms. Each is a separate key.
	/// </summary>
	표시_일,
	표시_시간,
	표시_분,
	
	표시_일_시간,
	표시_시간_분,
	표시_분_초,
	
	표시_일_전,
	표시_시간_전,
	표시_분_전,
	표시_시간_분_전,
	
	YesNo_GuestLogin,
	
	요일던전,
	길드레이드,
	길드점령전,	
	알림_길드레이드불가,
	알림_길드점령전_준비중,
	
	실패_시련의탑,
	실패_요일던전,
	성공_요일던전,
	실패_요일던전2,
	
	표시_길드레이드명,
	표시_무한던전,
	표시_요일던전요일,
	표시_길드없음,
	표시_길드누적정보,
	표시_길드대장,
	표시_길드가입타입_없음,
	표시_길드가입타입_자유,
	표시_길드가입타입_승인,
	표시_길드가입타입_비공개,
	
	표시_길드_관리,
	표시_길드_강퇴,
	표시_길드_대장,
	표시_길드_부대장,
	표시_길드_위,
	표시_장비_획득,
	표시_기여점수,
	표시_연승보너스,
	표시_기록갱신,	
	표시_보스레이드_명,
	
	알림_새버전출시,
	
	알림_변조_종료,
	표시_유료보석,
	표시_무료보석,
	표시_생성,	
	표시_도전,
	표시_마감중,
	표시_레이드종료,
	알림_스킬_레벨업,
	알림_진행레이드없음,
	알림_보스설정_설명,
	표시_참가인원,
	알림_마감중,
	알림_레이드성공,
	표시_레이드성공,
	알림_레이드실패,
	표시_레이드완료,
	표시_남은시간,
	표시_다음점령전시간,
	표시_점령전명,
	알림_가입한길드없음,
	표시_길드포인트,
	표시_참여한길드원없음,
	표시_점령전순위,
	표시_점령전점수,
	알림_참여정보없음,
	알림_참여한길드원없음,
	알림_점령전플레이소진,
	알림_수정부족,
	알림_점령전보상,
	표시_연속점령,
	표시_점령,
	표시_점령전참여인원,
	표시_등급정렬내림,
	표시_등급정렬올림,
	표시_레벨정렬내림,
	표시_레벨정렬올림,	
	표시_클리어기록없음,
	표시_순위1,
	표시_순위2,
	표시_레이드정보,
	표시_순위3,
	표시_기록갱신2,
	표시_기간일,	
	알림_메모리변조,
	알림_네트워크타임아웃,
	알림_네트워크문제1,
	알림_네트워크문제2,
	알림_네트워크문제3,
	알림_네트워크문제4,
	표시_로버트공작,
	알림_메모리변조2,
	알림_스피트핵,
	알림_결제실패,
	질답_용병모집,
	알림_보스레이드_오픈,	
	알림_보스레이드_보상,
	질답_친구_삭제,
	질답_상품구매,
	
	표시_길드상점,
	표시_도전회수,
	
	표시_길드점령전_보상1,
	표시_길드점령전_보상2,
	표시_길드점령전_보상3,
	표시_길드점령전_보상4,
	
	표시_도전가능_S,
	표시_도전가능_SS,
	표시_도전가능_SSS,
	
	알림_프리미엄합성,
	알림_프리미엄합성_보석부족,
	표시_툴팁_12,
	표시_툴팁_13,
	표시_툴팁_14,
	표시_툴팁_15,
	표시_툴팁_16,
	표시_툴팁_17,
	표시_툴팁_18,
	표시_툴팁_19,
	표시_특별수련_성공,
	
	표시_님이2,
	표시_오픈예정,	
	알림_미션_성공_2배,	
	표시_님이3,
	
	알림_길드점령전_도전회수부족,
	알림_다음스테이지_불가,
	
	/// <summary>
	/// The quoted texts describe the message shown for each key.
	/// </summary>
	알림_리소스로드_실패, // 리소스 다운로드 후에 로드에 실패한 경우 : "로딩에러! 다시 시도해 주세요."
	알림_다운로드_새파일, // 리소스 업데이트 시에 모든 파일을 다시 다운로드하게 하는 메시지 : "다운로드된 파일 재설치 합니다."
	알림_다운로드_실패, // 다운로드에 실패한 경우 : "다운로드 실패! 다시 시도해 주세요."
	
	표시_일일_이벤트,
	표시_뉴이벤트_시작시간,
	표시_뉴이벤트_종료시간,
	표시_뉴이벤트_1회결제,
	표시_뉴이벤트_1회소비,
	표시_뉴이벤트_누적결제,
	표시_뉴이벤트_누적소비,
	
	알림_뉴이벤트_보상,
	알림_10회용병뽑기_성공,
	표시_뉴이벤트_진행중,
	표시_뉴이벤트_수령가능,
	표시_뉴이벤트_이미수령,
	표시_뉴이벤트_없음,
	표시_뉴이벤트_준비중,
	알림_뉴이벤트_보상실패,
	표시_월드랭킹_내정보,
	표시_신비의상점_원가,
	표시_신비의상점_세일가,
	표시_신비의상점_구매가능횟수,
	알림_신비의상점_구매성공,
	표시_프리미엄_무료구매,
	표시_일반_무료구매,
	표시_일_시간_분,
	/// <summary>
	/// Last key. Appending after it leaves every existing number unchanged.
	/// </summary>
	YesNo_ExitGame,	// 게임을 종료 하시겠습니까?
}
