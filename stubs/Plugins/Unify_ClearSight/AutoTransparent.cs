// Stand-in for Unify ClearSight: AutoTransparent, inert (no rendering).
using UnityEngine;

public class AutoTransparent : MonoBehaviour
{
	public void BeTransparent() { }
}
