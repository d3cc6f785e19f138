/*
 * Spawns bullets for attacks. A single shot, or a burst with no gap, is instantiated at once; a
 * burst with a gap is queued as a Reserved_Bullet_Data and fired one shot at a time from
 * LateUpdate. Every spawned bullet is added to List_Bullets and parented under the manager, and
 * Release_Bullet takes it off that list. The static methods reach the manager through m_this, so
 * Awake must have run first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pending burst state. Current is the shot index passed to Init, Left_Count is the number of shots
/// still to fire, and LeftTime is the seconds until the next shot.
/// </summary>
public class Reserved_Bullet_Data
{

	public int Left_Count;
	public int Current;

	public Data_Bullet BulletData;
	public PlayData_Attack AttackData;

	public Unit Onwer;
	public Unit_Base Target;

	/// <summary>
	/// Captured from the fire transform when the burst is queued, so every delayed shot starts from
	/// that same pose.
	/// </summary>
	public Quaternion Fire_Roatation = Quaternion.identity;
	public Vector3		Fire_Position = Vector3.zero;
	public Transform	Fire_Transform = null;

	public int BulletObjectIndex;

	public float LeftTime;
}


public class Manager_Bullet : MonoBehaviour
{
	public List<Control_Bullet>	List_Bullets = new List<Control_Bullet>();
	public List<Reserved_Bullet_Data>	List_ReservedBullets = new List<Reserved_Bullet_Data>();


	static Manager_Bullet m_this = null;
	public static Manager_Bullet Instance
	{
		get { return m_this; }
	}

	public Transform Transform
	{
		get { return m_this.transform;}
	}

	void Awake()
	{
		// A second manager destroys itself after 0.1s and leaves the first as the instance.
		if(Instance != null)
		{
			Destroy(gameObject, 0.1f);
			return;
		}

		m_this = this;
	}

	public static void Create_Bullet(Unit owner, Unit_Base target,Transform fireTransform, PlayData_Attack attack, Data_Bullet bullet, int nBulletObjectIndex)
	{
		if(bullet == null)
		{
			Debug.LogWarning("bullet is null");
			return;
		}

		if(bullet.Fire_Count == 1)
		{
			Control_Bullet Bullet = Instantiate(Manager_Resource.Instance.List_Prefab_Bullet[nBulletObjectIndex]) as Control_Bullet;
			Bullet.Init(owner, target, fireTransform, attack, bullet, 0, owner.Attack_Index);

			m_this.List_Bullets.Add(Bullet);
			Bullet.transform.parent = m_this.transform;

			if(attack.Attack_Data.Fire_Effect != -1)
				Manager_Effect.Create_Effect_Transform((Effect_Type)attack.Attack_Data.Fire_Effect, Bullet.transform,owner.transform.localScale);
			if(bullet.Sound_Fire != -1)
				Manager_Sound.Instance.PlaySound((SOUND_EFFECT)(7 +  bullet.Sound_Fire), Bullet.transform.position);
			return;
		}

		// With no gap, all shots spawn in the same call, each with its own index i.
		if(bullet.Fire_Gap == 0.0f)
		{
			for (int i = 0; i < bullet.Fire_Count; i++)
			{
				Control_Bullet nBullet = Instantiate(Manager_Resource.Instance.List_Prefab_Bullet[nBulletObjectIndex]) as Control_Bullet;
				nBullet.Init(owner, target, fireTransform, attack, bullet, i, owner.Attack_Index);
		
				m_this.List_Bullets.Add(nBullet);
				nBullet.transform.parent = m_this.transform;

				if(attack.Attack_Data.Fire_Effect != -1)
					Manager_Effect.Create_Effect_Transform((Effect_Type)attack.Attack_Data.Fire_Effect, nBullet.transform,owner.transform.localScale);
				if(bullet.Sound_Fire != -1)
					Manager_Sound.Instance.PlaySound((SOUND_EFFECT)(7 +  bullet.Sound_Fire), nBullet.transform.position);
			}
		}
		else
		{
			// The first queued shot waits one full Fire_Gap. For example, with Fire_Count 3 and
			// Fire_Gap 0.2, shots fire at about 0.2s, 0.4s and 0.6s.
			Reserved_Bullet_Data nData = new Reserved_Bullet_Data();
			nData.AttackData = attack;
			nData.BulletData = bullet;
			nData.Left_Count = bullet.Fire_Count;
			nData.LeftTime = bullet.Fire_Gap;
			nData.BulletObjectIndex = nBulletObjectIndex;
			nData.Current = 0;
			nData.Target = target;
			nData.Onwer = owner;
			nData.Fire_Position = fireTransform.position;
			nData.Fire_Roatation = fireTransform.rotation;
			nData.Fire_Transform = fireTransform;
			m_this.List_ReservedBullets.Add(nData);

		}
	}

	void LateUpdate()
	{
		for(int i = 0 ; i < List_ReservedBullets.Count ;i++ )
		{
			Reserved_Bullet_Data data = List_ReservedBullets[i];
			data.LeftTime = data.LeftTime - Manager_Stage.DeltaTime;

			// A missing or dead owner cancels the remaining shots. i-- re-checks the entry that
			// shifted into this slot.
			if(data.Onwer == null || data.Onwer.IsDead)
			{
				List_ReservedBullets.RemoveAt(i);
				i--;
				continue;
			}


			if(data.LeftTime <= 0.0f)
			{
				Control_Bullet nBullet = Instantiate(Manager_Resource.Instance.List_Prefab_Bullet[data.BulletObjectIndex]) as Control_Bullet;
				// A targeting bullet with no target takes the owner's current enemy.
				if(data.BulletData.IsTargetting && data.Target == null)
				{
					data.Target = data.Onwer.Target_Enemy;
				}

				nBullet.Init(data.Onwer, data.Target,data.Fire_Position, data.Fire_Roatation, data.AttackData, data.BulletData, data.Current, data.Onwer.Attack_Index);
		
				m_this.List_Bullets.Add(nBullet);
				nBullet.transform.parent = m_this.transform;
				if(data.AttackData.Attack_Data.Fire_Effect != -1)
					Manager_Effect.Create_Effect_Transform((Effect_Type)data.AttackData.Attack_Data.Fire_Effect, nBullet.transform,data.Onwer.transform.localScale);
				if(data.BulletData.Sound_Fire != -1)
					Manager_Sound.Instance.PlaySound((SOUND_EFFECT)(7 +  data.BulletData.Sound_Fire), nBullet.transform.position);
					

				// Adding the gap keeps any overshoot, so timing does not drift. At most one shot
				// fires per entry per frame.
				data.LeftTime += data.BulletData.Fire_Gap;
				data.Current++;
				data.Left_Count--;
				if(data.Left_Count == 0)
				{

					List_ReservedBullets.RemoveAt(i);
					i--;
				}
			}


		}
	}

	public static void Release_Bullet(Control_Bullet bullet)
	{
		// Only stops tracking; the bullet object itself is not destroyed here.
		m_this.List_Bullets.Remove(bullet);
	}
}
