/*
 * Fades the logo screen in, holds it for LogoWaitTime seconds, starts a fade back to black and
 * then loads the title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control_Logo : MonoBehaviour {
	public EMTransition Transition;
	public GameObject[] List_ObjLogos;
    public UISprite Spr_TitleLoading;
	public UISprite Spr_Fade;

	public float LogoWaitTime = 2f;
	
	private void Awake () {
		float fRatio = (float)Screen.height / (float)Screen.width;
		
		// The exact float match only passes true 16:9 sizes, e.g. 2560x1440 gives 0.5625 and drops
		// to 1920x1080 full screen.
		if (fRatio == 0.5625f && Screen.width > 1920) {
			Screen.SetResolution (1920, 1080, true);
		}
	}
	
	IEnumerator Start () {
        TweenColor.Begin(Spr_Fade.gameObject, LogoWaitTime * 0.2f, new Color(0, 0, 0, 0));
		yield return new WaitForSeconds (LogoWaitTime);		
        TweenColor.Begin(Spr_Fade.gameObject, LogoWaitTime * 0.2f, Color.black);
        // Only one frame passes, so the scene changes while the black fade has barely begun.
        yield return 0;

        Application.LoadLevel("Scene_Title_Mini");		
	}
}
