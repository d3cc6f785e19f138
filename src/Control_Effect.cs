/*
 * Controls a spawned effect's lifetime, placement and start sound. Start can scale a root effect's
 * height and plays EffectSound. LateUpdate counts DestroyTime down with stage time and, when
 * following, keeps the effect on its target every frame. Play_Effect restarts the active
 * animations in Animations.
 */
using UnityEngine;
using System.Collections.Generic;

public class Control_Effect : MonoBehaviour 
{
	public int Effect_Index = -1;
	public bool LocalRotation = false, IsFollow = false, IsAttach = false;

	public SOUND_EFFECT EffectSound = SOUND_EFFECT.None;
	
	public float Height = -1f;

	public bool IsHaveEffectTarget = false;

	public Unit_Base TargetUnit;
	public Transform Follow_Target = null;
	
	public float DestroyTime=0f;

	public bool IsScale = false;

	public List<NcEffectAniBehaviour> Animations = new List<NcEffectAniBehaviour>();
	
	private Transform transform;

	private void Start()
	{
		transform = GetComponent<Transform>();

		// Applies only to effects without a parent: world y is multiplied by Height, so Height 0.5
		// moves a point at y 2 to y 1.
		if(Height >= 0 && transform.parent == null)
			transform.position = new Vector3(transform.position.x, transform.position.y * Height, transform.position.z);

		if(EffectSound != SOUND_EFFECT.None)
		{
			Manager_Sound.Instance.PlaySound(EffectSound, transform.position);
		}
	}
	
	private void LateUpdate()
	{
		if(Manager_Stage.Instance != null)
		{
			if(DestroyTime > 0f)
			{
				DestroyTime -= Manager_Stage.DeltaTime;
				
				if(DestroyTime <= 0f)
				{					
					// On expiry, particle children are unparented, their emission is turned off,
					// and they are removed a second later, so live particles fade out instead of
					// vanishing with the root.
					ParticleSystem[] ParticleObj = GetComponentsInChildren<ParticleSystem>();
					
					for(int i=0;i<ParticleObj.Length;i++)
					{
						ParticleObj[i].transform.parent = null;
						ParticleObj[i].enableEmission = false;
						Destroy(ParticleObj[i].gameObject, 1f);
					}
				
					ParticleEmitter[] ParticleObj_Emit = GetComponentsInChildren<ParticleEmitter>();
					
					for(int i=0;i<ParticleObj_Emit.Length;i++)
					{
						ParticleObj_Emit[i].transform.parent = null;
						ParticleObj_Emit[i].emit= false;
						Destroy(ParticleObj_Emit[i].gameObject, 1f);
					}
					
					Destroy(gameObject);
				}
			}
		}

		if(IsFollow)
		{
			if(Follow_Target != null)
			{
				if(TargetUnit == null)
					TargetUnit = Follow_Target.GetComponent<Unit>();

				// When Height is 0 or IsAttach is set, the effect snaps to the target's transform.
				// Otherwise it sits Height above the body collision point, scaled by the unit's
				// size.
				if(!IsAttach && Height != 0)
				{
					if(TargetUnit != null)
						transform.position = TargetUnit.Body_Collision + (new Vector3(0, Height, 0) * TargetUnit.BattleData.UnitScale);
				}
				else
				{
					transform.position = Follow_Target.transform.position;
				}
			}
		}
	}

	public void Play_Effect()
	{
		for(int i=0;i<Animations.Count;i++)
		{
			if(Animations[i].gameObject.activeSelf)
			{
				Animations[i].ResetAnimation();
			}
		}
	}
}
