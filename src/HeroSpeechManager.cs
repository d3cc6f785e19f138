/*
 * Loads per-key hero speech lines once from a language-specific TextAsset into SpeechMap, and
 * GetSpeech returns a random line for a key or null when the key is unknown.
 */
using UnityEngine;
using System.Collections.Generic;

public static class HeroSpeechManager
{

	public static Dictionary<int, List<string>> SpeechMap = new Dictionary<int, List<string> >();
	static bool IsInit = false;
	public static void Init()
	{
		if( IsInit )
			return;

		TextAsset text;
		if( Manager_Game.Instance.LanguageIndex == 0 )
		{
			text = Resources.Load("HeroSpeech_KR",typeof(TextAsset)) as TextAsset ;
		}
		else
		{
			text = Resources.Load("HeroSpeech_TW",typeof(TextAsset)) as TextAsset ;
		}

		string[] lines = text.text.Split('\n');

		// The last split piece is never parsed, which skips the empty piece after a trailing
		// newline. Only the text between the first and second comma is kept, and repeated keys
		// collect several lines.
		for( int i=0; i<lines.Length-1; i++ )
		{
			string line = lines[i];
			List<string> values = null;

			string[] splited = line.Split( ',' );

			int key = int.Parse( splited[0] );

			if( !SpeechMap.ContainsKey( key ) )
			{
				values = new List<string>();
				values.Add( splited[1] );
				SpeechMap.Add( key , values );
			}
			else
			{
				SpeechMap[ key ].Add( splited[1] );
			}
		}

		IsInit = true;

		Debug.Log("Hero Speech : " + SpeechMap.Count);

	}

	public static string GetSpeech( int key )
	{
		if(!SpeechMap.ContainsKey(key))
			return null;

		return SpeechMap[key][Random.Range(0,SpeechMap[key].Count)];
	}

}
