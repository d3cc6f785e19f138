// Stand-in for PigeonCoopToolkit trails: TrailRenderer_Base, inert (only the Emit switch is kept).
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class TrailRenderer_Base : MonoBehaviour
	{
		public bool Emit = true;
	}
}
