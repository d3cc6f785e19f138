/*
 * Keeps one persistent sound manager that plays effects and background music from AudioSource
 * lists indexed by SOUND_EFFECT and SOUND_BGM values. The first instance becomes Instance,
 * survives scene loads and starts the intro music; later copies destroy themselves. The string
 * overloads parse names into enum values and call the enum overloads. Background changes
 * crossfade: PlayBGM moves the outgoing track to PrevBG and sets FadeLeft and FadeTime, and
 * LateUpdate then shifts both volumes each frame, scaled by the user's BGM volume setting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Manager_Sound : MonoBehaviour {
    //------------------------------------------------------//
    public List<AudioSource> Effects;
    /// <summary>
    /// Indexed by casting SOUND_BGM values, so the list order must follow that enum; Effects is
    /// indexed the same way with SOUND_EFFECT.
    /// </summary>
    public List<AudioSource> BGMs;
    public List<AudioSource> Voices;
	//------------------------------------------------------//
	public AudioSource CurrentBG;
	public AudioSource PrevBG;
	/// <summary>
	/// Seconds left in the current crossfade; LateUpdate fades only while this is above zero, and
	/// FadeTime holds the full length for the ratio.
	/// </summary>
	public float FadeLeft;
	public float FadeTime;
    /// <summary>
    /// Applied only by the delayed PlaySound overload.
    /// </summary>
    public float Effect_Volume = 1f;
    //------------------------------------------------------//
    protected static Manager_Sound  m_this = null;
    //------------------------------------------------------//
    void Awake()
    {
        if(Instance != null)
        {
            Debug.LogWarning("Duplication Created Manager_Sound!!");
            Destroy(gameObject);
            return;
        }
        // Instance must be set before the next line, which plays the intro music through it.
        m_this = this;
        DontDestroyOnLoad(gameObject);
        Instance.PlayBGM(SOUND_BGM.BGM_06_INTRO);
    }
    //------------------------------------------------------//
    public static Manager_Sound Instance
    {
        get
        {
            return m_this;
        }
    }
	//------------------------------------------------------//'
    public void PlaySound(string effectName, Vector3 pos)
    {
        SOUND_EFFECT effetIndex = SOUND_EFFECT.None;
        // An empty name plays nothing; a name that fails to parse is logged and stays None, which
        // the enum overload then ignores.
        if (effectName == string.Empty)
            return;
        try
        {
            effetIndex = (SOUND_EFFECT)System.Enum.Parse(typeof(SOUND_EFFECT), effectName);
        }
        catch (System.Exception exception)
        {
            Debug.LogWarning(exception.ToString());
        }
        PlaySound(effetIndex, pos);
    }
	//------------------------------------------------------//'
    public void PlayBGM(string soundName)
    {
        Debug.Log("soundName!! : " + soundName);
        SOUND_BGM bgmIndex = SOUND_BGM.None;
        if( soundName != string.Empty)
        {
            try
            {
                bgmIndex = (SOUND_BGM)System.Enum.Parse(typeof(SOUND_BGM), soundName);
                PlayBGM(bgmIndex);
            }
            catch (System.Exception exception)
            {
                Debug.LogWarning(exception.ToString());
            }
        }
    }
    //------------------------------------------------------//'
    public void PlayBGM(string soundName, float fFadeTime)
    {
        SOUND_BGM bgmIndex = SOUND_BGM.None;
        if (soundName != string.Empty)
        {
            try
            {
                bgmIndex = (SOUND_BGM)System.Enum.Parse(typeof(SOUND_BGM), soundName);
                PlayBGM(bgmIndex,fFadeTime);
            }
            catch (System.Exception exception)
            {
                Debug.LogWarning(exception.ToString());
            }
        }
    }
    //------------------------------------------------------//
    public void PlaySound(SOUND_EFFECT effectIndex, Vector3 pos,float fDelay)
    {
        // Muting follows the user's effect volume setting, but the clip is still started.
        if( Document.UserData.Setup.Effect_Volume > 0f)
        {
            Effects[(int)effectIndex].mute = false;
        } 
        else
        {
            Effects[(int)effectIndex].mute = true;
        }
        if (effectIndex != SOUND_EFFECT.None )
        {
            Effects[( int )effectIndex].volume = Effect_Volume;
            // The delay argument is fDelay times the clip's length in samples, e.g. 0.5 with a
            // 44100-sample clip gives 22050.
            Effects[(int)effectIndex].Play((ulong) (fDelay * Effects[(int)effectIndex].clip.samples ));
        }
    }
    //------------------------------------------------------//
    public void PlaySound(SOUND_EFFECT effectIndex)
    {
        PlaySound(effectIndex,Vector3.zero);
    }
    //------------------------------------------------------//
    public void PlaySound(SOUND_EFFECT effectIndex, Vector3 pos)
    {
        if (effectIndex == SOUND_EFFECT.None)
            return;
        // A zero effect volume setting skips playback entirely.
        if ( Document.UserData.Setup.Effect_Volume == 0)
        {
            return;
        }
        if (effectIndex != SOUND_EFFECT.None )
        {
            Effects[(int)effectIndex].Play();
        }
    }
    //------------------------------------------------------//'
    public void StopSound( SOUND_EFFECT effectIndex)
    {
        if (effectIndex != SOUND_EFFECT.None)
        {
            Effects[(int)effectIndex].Stop();
        }
    }
	//------------------------------------------------------//'
	// Update is called once per frame
	void LateUpdate () 
	{
		// Example with FadeTime 1: after 0.25 s FadeLeft is 0.75, so the previous track plays at
		// 0.75 and the current one at 0.25 of the BGM volume; once FadeLeft drops below zero, the
		// previous track is stopped and released.
		if(FadeLeft > 0f)
		{
			FadeLeft -= Time.deltaTime;
			if(FadeLeft < 0)
			{
				if(PrevBG != null)
				{
					PrevBG.Stop();
				}
				PrevBG = null;
			}
			
			float fVol = FadeLeft / FadeTime;
			if(PrevBG != null)
			{
				PrevBG.audio.volume = fVol * Document.UserData.Setup.BGM_Volume;
			}
			if(CurrentBG != null)
			{
				CurrentBG.audio.volume = (1f - fVol) * Document.UserData.Setup.BGM_Volume;
			}
		}
	}
	//------------------------------------------------------//'
    public void PlayBGM(SOUND_BGM bgmIndex)
    {
        // Uses a one-second crossfade by default.
        PlayBGM(bgmIndex,1f);
    }
    /// <summary>
    /// Moves one source's volume linearly from its current value to the target over fTime seconds,
    /// one step per frame.
    /// </summary>
    private IEnumerator Fade_Volume( AudioSource targetSource, float to, float fTime )
    {
        float fStart = targetSource.audio.volume;
        float fPlayTime = 0;

        while ( fPlayTime < fTime )
        {
            fPlayTime += Time.deltaTime;
            targetSource.audio.volume = Mathf.Lerp(fStart, to, fPlayTime / fTime);
            yield return 0;
        }
        yield break;
    }
    public void PlayBGM(SOUND_BGM bgmIndex, float fadeTime)
    {
        if (bgmIndex == SOUND_BGM.None)
        {
            Debug.LogWarning(" SOUND_BGM.None");
            // With a fade, the current track becomes PrevBG and fades out in LateUpdate; without
            // one, it stops at once.
            if(fadeTime > 0)
            {
				if(PrevBG != null)
				{
					PrevBG.Stop();
				}
				PrevBG = CurrentBG;
				FadeTime = FadeLeft = fadeTime;
				CurrentBG = null;
			}
            else
            {
                if( CurrentBG != null)
                {
                    CurrentBG.Stop();
                    CurrentBG = null;
                }
            }
        }
        else
        {
		    // 예전 배경음은 죽인다.
            if(PrevBG != null)
            {
                // Any earlier track still fading out is cut off before a new one starts.
                PrevBG.Stop();
            }
            // With BGM volume at zero, no new track starts.
            if (Document.UserData.Setup.BGM_Volume == 0)
            {
                return;
            }
            // A source that is already current is not restarted.
            if (CurrentBG == BGMs[(int)bgmIndex])
            {
				Debug.LogWarning("같은거 재생?");
				return;
			}
            PrevBG = CurrentBG;
            FadeTime = FadeLeft = fadeTime;
            CurrentBG = BGMs[(int)bgmIndex];
            // Starts silent when fading; LateUpdate raises it during the fade.
            CurrentBG.audio.volume = fadeTime > 0 ? 0f : Document.UserData.Setup.BGM_Volume;
            CurrentBG.Play();
            // Without a fade, the old track stops at once instead of being faded out in
            // LateUpdate.
            if (fadeTime <= 0 && PrevBG != null)
            {
                PrevBG.Stop();
                PrevBG = null;
            }
        }
    }
}
