using UnityEngine;

/// <summary>
/// Fires once when the stage leader comes within Radius, because IsPlay blocks repeats. Only
/// Zone_Warp has an effect.
/// </summary>
public class Field_Event : MonoBehaviour
{
	public int Zone_Index = -1;

	public int Trigger_Index = 0;

	public float Radius = 1f;

	public Event_Type Type = Event_Type.None;

	public bool IsOn = false;

	public bool IsCollision = false;

	public bool IsPlay = false;

	private void FixedUpdate()
	{
		if (IsOn && !IsPlay && Vector3.SqrMagnitude(base.transform.position - Manager_Stage.Instance.MyLeader.transform.position) <= Radius * Radius)
		{
			Debug.LogWarning(Type.ToString());
			IsPlay = true;
			if (Type == Event_Type.Zone_Warp)
			{
				Manager_Stage.Instance.Set_NextZone();
			}
			else if (Type == Event_Type.SummonMonster)
			{
			}
		}
	}

	private void OnDrawGizmos()
	{
		if (!Application.isPlaying)
		{
			Gizmos.color = new Color(0f, 0f, 1f, 0.4f);
			Gizmos.DrawSphere(base.transform.position, 1f);
		}
	}
}
