// Stand-in for EMTransition (screen transition effect): inert.
using UnityEngine;

public class EMTransition : MonoBehaviour
{
	public void Play() { }
	public void SetFlipCurve() { }
}
