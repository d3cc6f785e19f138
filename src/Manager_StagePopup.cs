/*
 * Holds the stage's result and pause popups behind a static Instance and forwards show requests to
 * them. Awake keeps the first instance and destroys the game object of any later one, so Instance
 * stays on the first awakened.
 */
using UnityEngine;

public class Manager_StagePopup : MonoBehaviour
{
	public TweenAlpha TW_ShowBlockAlpha;

	public PopupContents_StageResult Popup_Result;
	public PopupContents_BattlePause Popup_Pause;

	public int nNetworkStatus;
	public ResultCode resultCode;
	public PlayData_StagePlay StagePlay;

	public StagePlay_Status Status = StagePlay_Status.None;

	static Manager_StagePopup m_this = null;
	
	public static Manager_StagePopup Instance
	{
		get
		{
			return m_this;
		}
	}
	
	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			m_this = this;
		}
	}

	public void Show_Pause()
	{
		Popup_Pause.Show_Popup();
	}

	public void CreatePopup_StageResult_Show(PlayData_StagePlay stagePlay, StagePlay_Status status)
	{
		Popup_Result.Show_Popup(stagePlay, status);
	}
}
