// Stand-in for HUDText: the floating-text component and UIFollowTarget, which keeps an interface object over a world object.
using UnityEngine;

/// <summary>Floating combat text; the game only keeps a prefab reference of it.</summary>
public class HUDText : MonoBehaviour
{
}

/// <summary>Places its object over target (seen by gameCamera) in uiCamera's space; the projection is drawing, so the settings are stored only.</summary>
public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;

	/// <summary>Game addition: world offset above the target.</summary>
	public Vector3 Offset;

	/// <summary>Game addition: set for short-lived texts (damage numbers).</summary>
	public bool IsTimer;
}
