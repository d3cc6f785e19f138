/*
 * Shows a boss raid tutorial line as a typewriter effect. The panel moves on screen and fades in,
 * reveals about one character every 0.02 seconds, then fades out and moves far off screen.
 * Start_Tutorial must run as a coroutine, and language index 1 replaces Str_Talk before anything
 * is shown.
 */
using UnityEngine;
using System.Collections;

public class PopupContents_Tutorial_BossRaid : MonoBehaviour 
{
	private static PopupContents_Tutorial_BossRaid m_this = null;
	public static PopupContents_Tutorial_BossRaid Instance { get { return m_this; } }
	private void Awake() { m_this = this; }

	public string Str_Talk;
	public UILabel Text_Talk;

	public TweenAlpha TW_Alpha;
	public IEnumerator Start_Tutorial()
	{
		if(Manager_Game.Instance.LanguageIndex == 1)
		{
			Str_Talk = "亞拉爾王國的傭兵們！\n統一大陸的最後一戰將在這裡進行！\n在這裡，你們將用自己的鮮血和汗水換來後一代的安寧！\n全軍突擊！！";
		}
		Debug.LogWarning("Tutorial Bossraide : Start_Tutorial");

		transform.localPosition = Vector3.zero;

		TW_Alpha.Play();

		yield return new WaitForSeconds(TW_Alpha.duration);

		int textProcess = 0;
		// Runs until every character, including the last, has been shown.
		while (textProcess < Str_Talk.Length) 
		{
			// A bracket with a closing bracket seven places later is treated as a tag, so it is
			// skipped in one step and never shown half typed.
			if(Str_Talk[textProcess] == '[' && textProcess + 7 < Str_Talk.Length && Str_Talk[textProcess+7] == ']')
			{
				textProcess += 7;
			}
			textProcess++;
			
			SetTalk(Str_Talk, textProcess);
			
			float fTime = 0.02f;
			
			while(fTime > 0)
			{
				fTime -= Time.deltaTime;
				yield return 0;
			}
		}

		TW_Alpha.PlayReverse();
		yield return new WaitForSeconds(TW_Alpha.duration);

		transform.localPosition = new Vector3(100000,0,0);
	}
	
	private void SetTalk(string str, int nLength) 
	{
		Text_Talk.text = str.Substring(0,nLength);
	}
}
