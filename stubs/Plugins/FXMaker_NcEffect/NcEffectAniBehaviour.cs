// Stand-in for FXMaker NcEffect: NcEffectAniBehaviour, inert (effects are art).
using UnityEngine;

public class NcEffectAniBehaviour : MonoBehaviour
{
	public void ResetAnimation() { }
}
