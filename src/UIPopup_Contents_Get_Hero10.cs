/*
 * Shows the result of a ten-hero draw. Init takes the popup and a list of hero IDs, and Set_Heros
 * binds each ID to the Gacha10_HeroAction on the matching HeroPos slot. Init then leaves only the
 * reveal button visible. OnClick_OpenHero calls SetAppear on every bound slot, swaps the reveal
 * button for the close button, and hides the description and effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopup_Contents_Get_Hero10 : UIPopup_Contents
{
	public List<Gacha10_HeroAction>	Heros = new List<Gacha10_HeroAction>();
    // 영웅 데이터를받아 출력
    public GameObject HeroInfo;
	public GameObject Btn_OpenHero;
	public GameObject Btn_Close;
    public GameObject Effect;

	// 결과물 위치
	public List<GameObject> HeroPos;


	public void Init( UIPopup popup, object data)
	{
		this.ParentsPopup = popup;
		this.Parents_Control = popup.Parents_Control;

		// 영웅을 리스트 10개로 받아옵니다.
		// 받아온 영웅들의 정보를 토대로 연출을 틀어줍니다.
		// 10개를 체워주지 않으면 UI연출이 나오지않는 버그가 발생합니다!
		if ( !Set_Heros( (List<int>)data ) ) return;

		HeroInfo.gameObject.SetActive(false);
		Btn_Close.gameObject.SetActive(false);
		Btn_OpenHero.gameObject.SetActive(true);

		this.Label_MainDescription.text = TranslateMessage.Write( Message_Translate.알림_10회용병뽑기_성공 );
	}

    private bool Set_Heros(List<int> heroList)
    {
        // Any other length logs an error and returns false before Heros is cleared, so Init leaves
        // the buttons and label untouched and Heros keeps its earlier entries.
        if (heroList.Count != 10)
        {
            Debug.LogError("Error !!! The array must be 10 size !!!");
            return false;
        }

        Heros.Clear();

        for ( int i = 0; i < heroList.Count; i++ )
        {
            // HeroPos needs at least ten entries, each carrying a Gacha10_HeroAction, because slot
            // i takes hero i.
            var tHero = HeroPos[i].GetComponent<Gacha10_HeroAction>();
            tHero.Init(i, heroList[i], HeroPos[i] );
			Heros.Add( tHero );
        }

		return true;
    }

	public override void OnClick_Close()
	{
		base.OnClick_Close();
	}
	

	public void OnClick_OpenHero()
	{
		for ( int i = 0; i < Heros.Count; i++ )
		{
			Heros[i].SetAppear();
		}

		Btn_Close.gameObject.SetActive(true);
		Btn_OpenHero.gameObject.SetActive(false);
		this.Label_MainDescription.gameObject.SetActive(false);
        Effect.gameObject.SetActive(false);
	}

}
