/*
 * Holds a serializable list of animation clips and returns one picked at random.
 */
using UnityEngine;

[global::System.Serializable]
public class AnimationClips
{
	public global::UnityEngine.AnimationClip[] clips;

	public global::UnityEngine.AnimationClip GetRandomClip()
	{
		return clips[global::UnityEngine.Random.Range(0, clips.Length)];
	}
}
