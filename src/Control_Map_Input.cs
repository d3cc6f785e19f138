/*
 * Turns touches on the ground into hero movement and touches on clickable units into enemy
 * targets, but only while a stage-type battle is running. Each LateUpdate follows the game camera
 * on x and z and ignores presses over the UI layer. It then casts into layers 21 and 22: a
 * TouchMap hit is snapped to the nav mesh and sent to the selected hero, and a Click_Object hit
 * selects a target. IsDrag marks a held press, so the touch effect and target clicks fire only on
 * its first frame.
 */
using UnityEngine;

public class Control_Map_Input : MonoBehaviour 
{
	public GameObject TouchMap;
	public Control_Group_Move Control_Group;
	public GameObject TargetMoveObj;
	public bool IsDrag = false;
	public Vector3 sourcePos;
	public Vector3 targetPos;

	public int MaskLayer;
	
	public GameObject Obj_Jog;
	public GameObject Obj_Pad;

	void Start ()
	{
		// Mask for physics layers 21 and 22; adding the two bits gives the same result as OR
		// because they differ.
		MaskLayer = (1 << 21) + (1 << 22);
	}
	
	void LateUpdate () 
	{
		if(!Manager_Stage.Instance.IsStart || Manager_Stage.IsPause || Manager_Stage.Instance.IsLoadScene)
			return;

		switch(Manager_Game.Instance.BattleType)
		{
		case Battle_Type.Stage:
		case Battle_Type.Tower:
		case Battle_Type.Time_Attack:
		case Battle_Type.Daily_Dungeon:
		case Battle_Type.Infinity_Dungeon:
			break;

		default:
			return;
		}

		transform.position = new Vector3(Manager_Stage.Instance.GameCamera.transform.position.x, 0, Manager_Stage.Instance.GameCamera.transform.position.z);

		if(Input.GetMouseButton(0))
		{
			Ray UIRay = Manager_Stage.Instance.UICamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit UIRayHit;
			
			// A hit on layer 8 within 10 units of the UI camera means the press is on the UI, so
			// the map ignores it and IsDrag keeps its value.
			if(Physics.Raycast(UIRay, out UIRayHit, 10f, (1 << 8)))
			{
				return;
			}

			RaycastHit ray;			
			
			Ray GameRay = Manager_Stage.Instance.GameCamera.ScreenPointToRay(Input.mousePosition);
			Physics.Raycast(GameRay, out ray, 100f, MaskLayer);

			if(ray.collider != null)
			{
				if(ray.collider.tag == "TouchMap")
				{
					sourcePos = new Vector3(ray.point.x, Manager_Stage.Instance.MyLeader.transform.position.y, ray.point.z);
					targetPos = sourcePos + new Vector3(0,0,0);
					NavMeshHit navhit;
					
					// Snaps the touch to the nearest nav mesh point within 10 units on the named
					// area; touches farther away than that do nothing.
					if(NavMesh.SamplePosition(sourcePos, out navhit, 10f, 1 << NavMesh.GetNavMeshLayerFromName("BG_Light")))
					{
						Manager_Stage.Instance.Selected_Hero.Set_Next_State(Unit_State.Move_Touch);
						
						TargetMoveObj.transform.position = navhit.position;
						Manager_Stage.Instance.Selected_Hero.Set_MoveTargetPosition(navhit.position, false);
						
						if(!IsDrag)
						{
							Manager_Effect.Create_Effect_Position(Effect_Type.Effect_053_터치무브, TargetMoveObj.transform.position);
						}
					}
				}
				else if(ray.collider.tag == "Click_Object")
				{
					if(IsDrag)
						return;

					Unit_Base target = ray.collider.GetComponent<Unit_Base>();
					if(target == null )
						target =  ray.collider.GetComponentInParent<Unit_Base>();

					if(target != null)
					{
						Debug.LogWarning("Find Enemy");
						Manager_Stage.Instance.Set_EnemyTarget_Click(target);
					}
				}
			}
			IsDrag = true;
		}
		else
		{
			IsDrag = false;
		}
	}

	private void OnDrawGizmos()
	{
		if(IsDrag)
		{
			Gizmos.color = new Color(1,0,0, 0.5f);
			Gizmos.DrawSphere(sourcePos, 2);
			
			Gizmos.color = Color.green;
			Gizmos.DrawSphere(targetPos, 1f);
			
			Gizmos.DrawLine(sourcePos, targetPos);
		}
	}

	private void raycastToNavmesh()
	{
		Ray GameRay = Manager_Stage.Instance.GameCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit raycastHit;
		if(Physics.Raycast(GameRay.origin, GameRay.direction, out raycastHit))
		{
			NavMeshHit navmeshHit;
			bool hit = NavMesh.SamplePosition(raycastHit.point, out navmeshHit, 1f, 1);
		}
	}
}


/// <summary>
/// Pairs a nav mesh sample's success flag with its hit data.
/// </summary>
public class NavMeshHitResult 
{
	public bool result;
	public NavMeshHit navMeshHit;
	public NavMeshHitResult(bool result, NavMeshHit navMeshHit)
	{
		this.result = result;
		this.navMeshHit = navMeshHit;
	}
}
