/*
 * Sets up a chat portrait that sits on the left or right edge and dims or brightens depending on
 * who is speaking. InitNew loads the portrait texture through the icon manager, while Init makes
 * the main sprite fully transparent. Both mirror Start and End to negative x for the left side and
 * flip the scale for the right. Show places the portrait at End and tweens it to white or gray.
 * Hide fades its alpha to zero and destroys the object just afterward.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Control_ChatCharacter : MonoBehaviour 
{
	public string CharacterName = string.Empty;
	public UITexture Spr_Character;
	public UITexture sprMain;
	public bool IsShow = false;
	public bool IsRight = false;

	public float Start = 900f;
	public float End = 30f;

	public float Scale = 1.3f;

	public IEnumerator InitNew(bool isRight, float fStart, int nCharacterIndex, Color color)
	{
		IsRight = isRight;
		End = 640f;
		Start = fStart;
		Debug.Log("End : " + End);

		string filename = string.Format("char_{0:00000}.png", nCharacterIndex);
		string url = string.Format("{0}/{1}" , Global.CDN_IMAGE_ROOT , filename);
		Manager_Icon.Instance.Set_Resources_Folder_Icon(Spr_Character, filename, 0, 0, color);
		
		Debug.Log(Spr_Character.color);

		// On the left side the positions become negative and the scale stays positive; the right
		// side keeps positive x and flips the scale on x to mirror the art.
		if(!isRight)
		{
			Start *= -1f;
			End *= -1f;
			transform.localScale = new Vector3(Scale, Scale, Scale);
		}
		else
		{
			transform.localScale = new Vector3(-Scale, Scale, Scale);
		}

		yield return 0;
	}

	public void Init(bool isRight, float fStart)
	{
		IsRight = isRight;
		End = 640f * Screen.width / Screen.height + 10f;
		End = 640f;
		Start = fStart;
		Debug.Log("End : " + End);

		sprMain.color = new Color(1,1,1,0);

		if(!isRight)
		{
			Start *= -1f;
			End *= -1f;
			transform.localScale = new Vector3(Scale, Scale, Scale);
		}
		else
		{
			transform.localScale = new Vector3(-Scale, Scale, Scale);
		}
	}

	public void Hide(float fTime)
	{
		if(sprMain != null)
		{
			TweenAlpha.Begin(sprMain.gameObject, fTime, 0);
		}
		else
		{
			TweenAlpha.Begin(Spr_Character.gameObject, fTime, 0);
		}

		// Destroy waits slightly past the fade so the tween can finish.
		Destroy(gameObject, fTime + 0.01f);
	}

	public void Show(bool isShow, float fTime)
	{
		IsShow = isShow;

		if(isShow)
		{
			transform.localPosition = new Vector3(End,-360, -10);

			if(sprMain != null)
			{
				TweenColor.Begin(sprMain.gameObject, fTime * 0.5f, Color.white);
			}
			else
			{
				TweenColor.Begin(Spr_Character.gameObject, fTime * 0.5f, Color.white);
			}
		}
		else
		{
			transform.localPosition = new Vector3(End,-360, -10);

			if(sprMain != null)
			{
				TweenColor.Begin(sprMain.gameObject, fTime * 0.5f, Color.gray);
			}
			else
			{
				TweenColor.Begin(Spr_Character.gameObject, fTime * 0.5f, Color.gray);
			}
		}
	}
}
