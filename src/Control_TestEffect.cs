using UnityEngine;

/// <summary>
/// Added by Manager_TestEffect to every unit of the effect test scene; it only records the unit it
/// belongs to.
/// </summary>
public class Control_TestEffect : MonoBehaviour
{
	public Unit unit;
}
