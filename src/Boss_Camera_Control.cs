/*
 * Registers itself as the static instance on Awake, then deactivates its own object.
 */
using UnityEngine;

public class Boss_Camera_Control : MonoBehaviour 
{
	private static Boss_Camera_Control m_this = null;
	public static Boss_Camera_Control Instance { get { return m_this; } }

	private void Awake()
	{
		m_this = this;
		gameObject.SetActive(false);
	}
}
