/*
 * Wandering background unit driven by a small state machine. Start sets up the animator, the
 * navigation agent, a random facing and a child shadow, then groups trail renderers by an index
 * read from their names. Set_Next_State records a pending state, and LateUpdate applies it through
 * Change_State. Change_State looks up methods named after the state with "_Enter", "_Update" and
 * "_Exit" by reflection and binds them as delegates. Each Enter method sets AI_RefreshTime; when
 * that timer runs out, LateUpdate requests a random state from the first three enum values.
 */
using UnityEngine;
using System.Collections.Generic;

using PigeonCoopToolkit.Effects.Trails;

public class Unit_Extra : Unit_Base
{
	/// <summary>
	/// Last wander destination chosen by Move_Enter.
	/// </summary>
	public Vector3 ToPosition		= Vector3.zero;
	
	
	
	/// <summary>
	/// One list per trail group number. Trail_OnOff treats groups 0 and 1 as the two hands.
	/// </summary>
	public 	List<TrailRenderer_Base>[]	List_Trails = new List<TrailRenderer_Base>[0];
	
	
	public Unit_Extra_State	Prev_Extra_State	= Unit_Extra_State.None;
	public Unit_Extra_State Current_Extra_State	= Unit_Extra_State.None;
	/// <summary>
	/// Pending state that LateUpdate applies on its next run; None means nothing is pending.
	/// </summary>
	public Unit_Extra_State Reserved_Extra_State= Unit_Extra_State.None;
	
	
	
	
	public void Start()
	{

		Avatar = gameObject.GetComponentInChildren<Animator>();
		NavAgent.enabled = true;			
				
		// Random yaw of 0 to 359 degrees, because the int overload of Random.Range excludes the
		// maximum.
		transform.localRotation = Quaternion.Euler(0, Random.Range(0, 360), 0);
	

		Control_Unit_EventReciver  recv = GetComponentInChildren<Control_Unit_EventReciver>();
		
		recv.unit = null;


		Current_Extra_State = Unit_Extra_State.None;
		
		Control_Shadow CShadow = Instantiate(Manager_Resource.Instance.Prefab_Shadow ) as Control_Shadow;
		
		
		CShadow.transform.parent = transform;
		
		// The shadow sits 0.02 units above the unit's origin.
		CShadow.transform.localPosition = new Vector3(0, 0.02f, 0);
		CShadow.transform.rotation = Quaternion.identity;
		CShadow.transform.localScale = new Vector3(1f, 1f, 1f);
		
		
		CShadow.name = "shadow";

		// Idle is only reserved here, so its Enter method runs in the first LateUpdate.
		Set_Next_State(Unit_Extra_State.Idle);



		TrailRenderer_Base[] arrTrails = transform.GetComponentsInChildren<TrailRenderer_Base>();

		// First pass: for names longer than six characters, the text after the sixth character is
		// parsed as the group index. For example, if the parsed values are 0 and 1, nMaxindex ends
		// at 1.
		int nMaxindex = -1;

		for (int n = 0; n < arrTrails.Length; ++n)
		{
			if (arrTrails[n].name.Length > 6)
			{
				int nIndex = int.Parse(arrTrails[n].name.Substring(6));
				nMaxindex = Mathf.Max(nMaxindex, nIndex);
			}
		}

		// Turns the highest index into an array length: 1 becomes 2 lists. If no name qualified,
		// -1 becomes 0 and the array is empty.
		++nMaxindex;


		List_Trails = new List<TrailRenderer_Base>[nMaxindex];

		for (int m = 0; m < nMaxindex; ++m)
		{
			List_Trails[m] = new List<TrailRenderer_Base>();
		}



		// Second pass: a trail with a short name takes its index from its parent's name instead.
		// Every trail starts with Emit off.
		for (int n = 0; n < arrTrails.Length; ++n)
		{
			int nIndex = -1;

			

			if (arrTrails[n].name.Length > 6)
			{
				nIndex = int.Parse(arrTrails[n].name.Substring(6));
			}
			else
			{
				nIndex = int.Parse(arrTrails[n].transform.parent.name.Substring(6));
			}


			arrTrails[n].Emit = false;

			List_Trails[nIndex].Add(arrTrails[n]);
		}
	}


	/// <summary>
	/// nHand 2 switches groups 0 and 1 together. Any other value switches only that one group.
	/// </summary>
	public void Trail_OnOff(bool isOn, int nHand)
	{
		if (nHand == 2)
		{
			for (int i = 0; i < List_Trails[0].Count; ++i)
			{
				List_Trails[0][i].Emit = isOn;
			}

			for (int i = 0; i < List_Trails[1].Count; ++i)
			{
				List_Trails[1][i].Emit = isOn;
			}
		}
		else
		{
			for (int i = 0; i < List_Trails[nHand].Count; ++i)
			{
				List_Trails[nHand][i].Emit = isOn;
			}
		}
	}

	//-------------------------------------------------------------------------
	protected override void LateUpdate()
	{
		base.LateUpdate();

		

		// The pending state is applied after the base update and before the animator and AI timer
		// are refreshed.
		if (Reserved_Extra_State != Unit_Extra_State.None)
		{
            Change_State(Reserved_Extra_State);
		}




		// The Speed parameter follows the agent's actual velocity, so movement blends in the
		// animator without state-specific code.
		Avatar.SetFloat("Speed",  NavAgent.velocity.magnitude);
		
		
		

		//-----------------------------------------
		//		AI	
		//-----------------------------------------
		
		AI_RefreshTime -= Time.deltaTime;
		
		// Picks from enum values 0, 1 and 2. If the pick equals the current state, Set_Next_State
		// ignores it and the timer stays at or below zero, so a new pick is made every frame until
		// a different state is reserved.
		if (AI_RefreshTime <= 0)
		{
			Unit_Extra_State next = (Unit_Extra_State) Random.Range(0, 3);
			
			Set_Next_State( next );
		}		
	}
	
	
	//-------------------------------------------------------------------------
	private	void		Idle_Enter()
	{
		// Idle lasts 0.6 to 1.5 seconds before the next random pick.
		AI_RefreshTime = Random.Range(0.6f, 1.5f);
		
		
		Avatar.Play(PlayAnimation);
	}	
	
	
	private	void		Action_Enter()
	{
		AI_RefreshTime = Random.Range(2f, 3f);
		
		
		
		// Plays a random entry of Global.Extra_AnimationNames; the action lasts 2 to 3 seconds.
		Avatar.Play( Global.Extra_AnimationNames[Random.Range(0, Global.Extra_AnimationNames.Length)] );
						
	}
	
	
	//-------------------------------------------------------------------------
	private	void		Move_Enter()
	{
		// Rotates forward by a random yaw and scales it by 3 to 8 units. For example, a yaw of 90
		// and a length of 5 gives the current position plus (5, 0, 0).
		ToPosition	= transform.position + Quaternion.Euler(0, Random.Range(0, 360), 0) * Vector3.forward * Random.Range(3f, 8f);
		
								
		NavAgent.SetDestination(  ToPosition);	
		
		
		// The next pick can come before the agent arrives, since this timer is independent of the
		// path.
		AI_RefreshTime = Random.Range(2f, 5f);
	}	


	//-------------------------------------------------------------------------
	private	void		Move_Exit()
	{
		NavAgent.Stop();

		// Zeroes Speed immediately instead of waiting for LateUpdate to read the agent velocity.
		Avatar.SetFloat("Speed",  0);


		
	}	
	
	
	//-------------------------------------------------------------------------
	protected	void	Change_State( Unit_Extra_State state )
	{
		// The exit delegate still belongs to the outgoing state here. It must run before the
		// delegates below are rebound to the new state.
		if (callExit != null) callExit();
		
		
		Prev_Extra_State = Current_Extra_State;
		
		Current_Extra_State = state;



		//----------------------------------
		System.Reflection.MethodInfo CallEnter = this.GetType().GetMethod(Current_Extra_State.ToString() + "_Enter", 
		    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
		
		
		System.Reflection.MethodInfo CallUpdate = this.GetType().GetMethod(Current_Extra_State.ToString() + "_Update", 
		    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
		
		
		System.Reflection.MethodInfo CallExit = this.GetType().GetMethod(Current_Extra_State.ToString() + "_Exit", 
		    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
		
	
		
		// Methods are matched by the state's name, including private ones. For example, a state
		// named Move binds Move_Enter and Move_Exit, and its update delegate becomes null because
		// no Move_Update exists.
		if (CallEnter != null)
				callEnter = (Delegate_FSM)System.Delegate.CreateDelegate(typeof(Delegate_FSM), this, Current_Extra_State + "_Enter");
		else 	callEnter = null;
			
		if (CallExit != null)
				callExit = (Delegate_FSM)System.Delegate.CreateDelegate(typeof(Delegate_FSM), this, Current_Extra_State + "_Exit");
		else 	callExit = null;
		

		if (CallUpdate != null)
				callUpdate = (Delegate_FSM)System.Delegate.CreateDelegate(typeof(Delegate_FSM), this, Current_Extra_State + "_Update");
		else 	callUpdate = null;
		


		
		
		if (callEnter != null) callEnter();
		
		// The reservation is cleared only when it was the state just applied, so a different state
		// reserved from inside an Enter method survives to the next frame.
		if (state == Reserved_Extra_State)	Reserved_Extra_State = Unit_Extra_State.None;
	}
	
	
	//-------------------------------------------------------------------------
	public	void	Set_Next_State(Unit_Extra_State state)
	{
		// Requests matching the current state are dropped. So are requests with a lower enum value
		// than the pending one, which means the highest-valued request in a frame wins and equal
		// values overwrite.
		if (state == Current_Extra_State) 	return;
		
		if (Reserved_Extra_State > state)	return;
		
		
		
		Reserved_Extra_State = state;
	}
	
	
	
	
}
