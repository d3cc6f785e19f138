/*
 * Drives one fired projectile through Unity's fixed-step loop: an Init overload places and aims
 * it, then FixedUpdate counts down an optional hold and start delay, moves it straight with
 * acceleration and optional homing or along a ballistic arc, and ends it by lifetime, travel
 * distance or hit. Hits come from CheckCollision against the owner's enemies and, for hero owners,
 * stage map objects; explosive bullets damage everything in radius through Make_Collision_List.
 * Two parallel lists keep each struck unit out of further hits until its interval runs out.
 * Release_Bullet hands the bullet to Manager_Bullet, detaches its effects and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

using PigeonCoopToolkit.Effects.Trails;
using System;

public class Control_Bullet : MonoBehaviour
{
    public GameObject Explosion_Effect;
    public GameObject Obj_Explosion_Effect;
    public Control_Effect Control_Effect_Data_Explosion;
    /// <summary>
    /// True while the bullet is live: it starts true only when Delay_Time is 0, and Release_Bullet
    /// clears it, which makes FixedUpdate return before moving and later Release_Bullet calls
    /// return early.
    /// </summary>
    public bool IsPlay;
    public bool IsDelay;

    public Data_Bullet Bullet_Data;

    public PlayData_Attack Attack;
    public Unit My_Unit;
    public Unit_Base Target_Unit;
    public float Speed;
    public float Left_LifeTime;

    public float TargetingForce;
    /// <summary>
    /// Counts hits of a piercing bullet, which is released once this reaches
    /// Bullet_Data.MaxHitCount.
    /// </summary>
    public int HitCount;
    public float Left_GuideTime;
    /// <summary>
    /// Grows by Speed * FixedDeltaTime each live tick and is checked against
    /// Bullet_Data.MoveDistance when that limit is above 0.
    /// </summary>
    public float MoveDistance;
    public float Left_DelayTime;

    /// <summary>
    /// While above 0, FixedUpdate only counts this down, so the bullet stays where it was fired.
    /// </summary>
    public float Left_HoldTime;

    public int Attack_Index;

    /// <summary>
    /// Parallel with List_AttackedUnitTime: entry i of one matches entry i of the other, and every
    /// add and remove in this class touches both. A listed unit is skipped by both collision
    /// searches until its time, starting at Bullet_Data.Multiple_Interval, counts down to 0.
    /// </summary>
    public List<Unit_Base> List_AttackedUnit = new List<Unit_Base>();
    public List<float> List_AttackedUnitTime = new List<float>();

    public Vector3 Move_Dir = new Vector3(0f, 0f, 0f);

    /// <summary>
    /// Facing at the end of Init, after any spread; continuous homing blends away from it.
    /// </summary>
    public Vector3 DefaultDir = Vector3.zero;

    /// <summary>
    /// Hides Component.transform; Init fills it with GetComponent&lt;Transform&gt;(), and the other
    /// methods here read this field.
    /// </summary>
    public Transform transform;

    /// <summary>
    /// Sets up a bullet fired from an explicit position and rotation and appends a random number to
    /// the object's name.
    /// </summary>
    public void Init(Unit owner, Unit_Base target, Vector3 firePos, Quaternion fireRot, PlayData_Attack attack, Data_Bullet bullet, int createNumber, int nAttack_Index)
    {
        transform = GetComponent<Transform>();
        name = name + "_" + UnityEngine.Random.Range(1000, 5000);
        Attack_Index = nAttack_Index;
        My_Unit = owner;
        Target_Unit = target;
        Bullet_Data = bullet;
        transform.position = firePos;
        transform.rotation = fireRot;
        Speed = Bullet_Data.StartSpeed;

        // posOrg anchors the arc, rot turns it toward the target and power is the launch speed;
        // height is how far the fire point sits above the target and temp the horizontal distance.
        // In the arc's own frame Update_Balistic returns to Y = 0 at X = power²/32 =
        // temp²/(temp+height): for temp 10 and height 0, power² = 100 * 64/20 = 320, landing at X
        // = 10. Without a target, rot and power keep their current values.
        if (Bullet_Data.IsBalistic)
        {
            posOrg = transform.position;

            if (target != null)
            {
                Vector3 enemyPos = target.Body_Collision;
                Vector3 myPos = transform.position;


                Vector3 heightvec = enemyPos;
                float height = myPos.y - heightvec.y;

                myPos.y = 0f;
                heightvec.y = 0f;

                float temp = Vector3.Distance(myPos, heightvec);

                rot = Quaternion.LookRotation(enemyPos - myPos);

                power = temp * Mathf.Sqrt(64 / (2 * (temp + height)));

            }

        }

        Attack = attack;

        Left_LifeTime = Bullet_Data.Destroy_Time;


        if (target != null)
        {
            if (Bullet_Data.IsTargetting)
            {
                Move_Dir = (Target_Unit.transform.position - firePos).normalized;
            }
            else
            {
                Move_Dir = transform.forward;

            }

            transform.LookAt(transform.position + Move_Dir);

            if (Bullet_Data.Fire_Angle != Vector3.zero)
            {
                // Spreads shots symmetrically around the aim: with Fire_Angle (0,10,0) and
                // Fire_Count 3, createNumber 0, 1 and 2 give -10, 0 and +10 degrees. Only the
                // facing turns here while Move_Dir keeps the unspread aim, and movement follows
                // the facing.
                Vector3 fireAngle = (Bullet_Data.Fire_Angle * 0.5f) + (createNumber - (Bullet_Data.Fire_Count * 0.5f)) * Bullet_Data.Fire_Angle;

                transform.forward = Quaternion.Euler(fireAngle) * transform.forward;
            }
        }
        else
        {
            Move_Dir = transform.forward;
            if (Bullet_Data.Fire_Angle != Vector3.zero)
            {
                Vector3 fireAngle = (Bullet_Data.Fire_Angle * 0.5f) + (createNumber - (Bullet_Data.Fire_Count * 0.5f)) * Bullet_Data.Fire_Angle;

                // Without a target Move_Dir is spread and the facing is turned to match, since
                // movement follows the facing.
                Move_Dir = Quaternion.Euler(fireAngle) * transform.forward;
                transform.forward = Move_Dir;
            }
        }

        Left_HoldTime = Bullet_Data.Hold_Time;

        TargetingForce = 0f;

        Left_GuideTime = Bullet_Data.GuideTime;

        DefaultDir = transform.forward;

        // A Delay_Time of 0 makes the bullet live at once; otherwise FixedUpdate counts
        // Left_DelayTime down and switches it on.
        Left_DelayTime = Bullet_Data.Delay_Time;
        IsPlay = false;
        IsDelay = true;
        if (Bullet_Data.Delay_Time == 0f)
        {
            IsPlay = true;
            IsDelay = false;
        }
    }

    /// <summary>
    /// Same setup as the position overload, reading position and rotation from fireTransform and
    /// leaving the object's name unchanged.
    /// </summary>
    public void Init(Unit owner, Unit_Base target, Transform fireTransform, PlayData_Attack attack, Data_Bullet bullet, int createNumber, int nAttack_Index)
    {
        transform = GetComponent<Transform>();
        Attack_Index = nAttack_Index;
        My_Unit = owner;
        Target_Unit = target;
        Bullet_Data = bullet;
        transform.position = fireTransform.position;
        transform.rotation = fireTransform.rotation;
        Speed = Bullet_Data.StartSpeed;

        if (Bullet_Data.IsBalistic)
        {
            posOrg = transform.position;


            if (target != null)
            {
                Vector3 enemyPos = target.Body_Collision;
                Vector3 myPos = transform.position;


                Vector3 heightvec = enemyPos;
                float height = myPos.y - heightvec.y;

                myPos.y = 0f;
                heightvec.y = 0f;

                float temp = Vector3.Distance(myPos, heightvec);

                rot = Quaternion.LookRotation(enemyPos - myPos);

                power = temp * Mathf.Sqrt(64 / (2 * (temp + height)));

            }
        }

        Attack = attack;

        Left_LifeTime = Bullet_Data.Destroy_Time;


        if (target != null)
        {
            if (Bullet_Data.IsTargetting)
            {
                Move_Dir = (Target_Unit.transform.position - fireTransform.position).normalized;
            }
            else
            {
                Move_Dir = transform.forward;
            }

            transform.LookAt(transform.position + Move_Dir);

            if (Bullet_Data.Fire_Angle != Vector3.zero)
            {
                Vector3 fireAngle = (Bullet_Data.Fire_Angle * 0.5f) + (createNumber - (Bullet_Data.Fire_Count * 0.5f)) * Bullet_Data.Fire_Angle;

                transform.forward = Quaternion.Euler(fireAngle) * transform.forward;
            }
        }
        else
        {
            Move_Dir = transform.forward;
            if (Bullet_Data.Fire_Angle != Vector3.zero)
            {
                Vector3 fireAngle = (Bullet_Data.Fire_Angle * 0.5f) + (createNumber - (Bullet_Data.Fire_Count * 0.5f)) * Bullet_Data.Fire_Angle;

                Move_Dir = Quaternion.Euler(fireAngle) * transform.forward;
                transform.forward = Move_Dir;
            }
        }

        TargetingForce = 0f;

        Left_GuideTime = Bullet_Data.GuideTime;

        DefaultDir = transform.forward;

        Left_DelayTime = Bullet_Data.Delay_Time;
        IsPlay = false;
        IsDelay = true;
        if (Bullet_Data.Delay_Time == 0f)
        {
            IsPlay = true;
            IsDelay = false;
        }

        Left_HoldTime = Bullet_Data.Hold_Time;

    }

    /// <summary>
    /// Ballistic arc state: posOrg, rot and power come from Init, and timeT accumulates
    /// FixedDeltaTime in Update_Balistic.
    /// </summary>
    Vector3 posOrg;
    Quaternion rot;
    float power;
    float timeT;


    /// <summary>
    /// Per tick: hold countdown, ballistic placement, delay countdown, lifetime and distance
    /// expiry, hit-cooldown decay, homing, acceleration, straight movement, then hit detection.
    /// Expiry returns before the hit test, so a bullet that expires this tick cannot also hit.
    /// </summary>
    void FixedUpdate()
    {
       

        if (Left_HoldTime > 0f)
        {
            Debug.Log("Left_HoldTime > 0 : " + Left_HoldTime);
            Left_HoldTime -= Manager_Stage.FixedDeltaTime;
            return;
        }

        // Runs as soon as the hold is over, including during the start delay, so a ballistic
        // bullet already follows its arc then.
        if (Bullet_Data.IsBalistic)
        {
            Update_Balistic();
        }

        if (IsDelay)
        {
            Left_DelayTime -= Manager_Stage.FixedDeltaTime;

            if (Left_DelayTime <= 0f)
            {
                IsPlay = true;
                IsDelay = false;

            }
        }
        if (IsPlay)
        {

            float moveLength = Speed * Manager_Stage.FixedDeltaTime;

            MoveDistance += moveLength;

            // A Destroy_Time of 0 or less disables the lifetime limit; on expiry an explosive
            // bullet damages everyone in radius before release.
            if (Left_LifeTime > 0f)
            {
                Left_LifeTime -= Manager_Stage.FixedDeltaTime;

                if (Left_LifeTime <= 0f)
                {

                    if (Bullet_Data.IsExplosion)
                    {
                        List<Unit_Base> collision_list = Make_Collision_List();

                        for (int i = 0; i < collision_list.Count; i++)
                        {
                            collision_list[i].Set_Damage(My_Unit, this, Attack);
                        }
                        Release_Bullet();
                    }
                    else
                    {
                        Release_Bullet();
                    }
                    return;
                }
            }

            if (Bullet_Data.MoveDistance > 0f)
            {
                if (MoveDistance > Bullet_Data.MoveDistance)
                {
                    if (Bullet_Data.IsExplosion)
                    {
                        List<Unit_Base> collision_list = Make_Collision_List();

                        for (int i = 0; i < collision_list.Count; i++)
                        {
                            collision_list[i].Set_Damage(My_Unit, this, Attack);
                        }
                        Release_Bullet();
                    }
                    else
                    {
                        Release_Bullet();
                    }
                    return;
                }
            }


            // Drops finished cooldowns from both lists; i-- keeps the loop from skipping the
            // element that shifts into slot i.
            for (int i = 0; i < List_AttackedUnitTime.Count; i++)
            {
                List_AttackedUnitTime[i] -= Manager_Stage.FixedDeltaTime;
                if (List_AttackedUnitTime[i] <= 0f)
                {
                    List_AttackedUnitTime.RemoveAt(i);
                    List_AttackedUnit.RemoveAt(i);
                    i--;
                }
            }
        }

        

       if ( IsPlay == false) {
            return;
        }

        if (IsDelay)
        {

            //이동 

            transform.Translate(Vector3.forward * Speed * Manager_Stage.FixedDeltaTime, Space.Self);
        }

        if (Bullet_Data.IsGuide)
        {
        

            if (Target_Unit != null && Target_Unit.IsDead == false)
            {

                // GuideTime 0 means continuous homing: TargetingForce grows by FixedDeltaTime up
                // to 1, so after about one second of ticks the heading points fully at the target.
                // At force 0.5 the aim is midway between DefaultDir and the target direction
                // scaled by 5, and LookAt uses only its direction. A GuideTime above 0 instead
                // snaps the facing at the target every GuideTime seconds.
                if (Bullet_Data.GuideTime == 0f)
                {
                    if (TargetingForce < 1f)
                    {
                        TargetingForce += Manager_Stage.FixedDeltaTime;
                    }
                    else
                    {
                        TargetingForce = 1f;
                    }

                    Vector3 dir = Target_Unit.Body_Collision - transform.position;
                    Vector3 targetingdir = Vector3.Lerp(DefaultDir, dir.normalized * 5f, TargetingForce);
                    transform.LookAt(transform.position + targetingdir);
                }
                else
                {
                    Left_GuideTime -= Manager_Stage.FixedDeltaTime;
                    if (Left_GuideTime <= 0f)
                    {
                        transform.LookAt(Target_Unit.Body_Collision);
                        Left_GuideTime = Bullet_Data.GuideTime;
                    }
                }
            }


        }



        // Accelerates and clamps at MaxSpeed: Speed 10, AccelSpeed 20 and FixedDeltaTime 0.02 give
        // 10.4 after one tick.
        if (IsPlay&&Bullet_Data.MaxSpeed > Speed)
        {
            Speed += Bullet_Data.AccelSpeed * Manager_Stage.FixedDeltaTime;

            if (Speed > Bullet_Data.MaxSpeed)
            {
                Speed = Bullet_Data.MaxSpeed;
            }
        }
        // Ballistic bullets are placed by Update_Balistic, so only the others translate along
        // their facing, carrying the spawned explosion effect at the same speed.
        if (Bullet_Data.IsBalistic==false)
        {
            transform.Translate(Vector3.forward * Speed * Manager_Stage.FixedDeltaTime, Space.Self);

            if (Obj_Explosion_Effect != null)
            {
                Obj_Explosion_Effect.transform.Translate(Vector3.forward * Speed * Manager_Stage.FixedDeltaTime, Space.Self);
            }
        }
        


     
        if (IsDelay || IsPlay == false) return;
        
        Unit_Base check = CheckCollision();
      
        if (check != null)
        {
            // Explosion_Effect is cast to Effect_Type; -1 skips the effect.
            if (Bullet_Data.Explosion_Effect != -1)
            {
                Control_Effect_Data_Explosion = Manager_Effect.Create_Effect_Position((Effect_Type)Bullet_Data.Explosion_Effect, transform.position);
            }


            // Make_Collision_List uses the attack's radius, so the unit found by CheckCollision is
            // damaged only if it also lies inside that radius. A normal bullet records the unit's
            // cooldown before damaging it.
            if (Bullet_Data.IsExplosion)
            {

                List<Unit_Base> collision_list = Make_Collision_List();

                for (int i = 0; i < collision_list.Count; i++)
                {
                    collision_list[i].Set_Damage(My_Unit, this, Attack);
                }
            }
            else
            {
                List_AttackedUnit.Add(check);
                List_AttackedUnitTime.Add(Bullet_Data.Multiple_Interval);

                check.Set_Damage(My_Unit, this, Attack);
            }

            // A non-piercing bullet ends on its first hit.
            if (Bullet_Data.IsPeacing == false)
            {
                Release_Bullet();
            }
            else
            {
                // HitCount starts at 0 and is raised on every hit, so the bullet is released once
                // it reaches MaxHitCount.
                if (HitCount >= 0)
                {
                    HitCount++;

                    if (HitCount >= Bullet_Data.MaxHitCount)
                    {
                        Release_Bullet();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns at once when IsPlay is already false, so Manager_Bullet gets each bullet once.
    /// Particle and trail children are detached before the bullet is destroyed 0.1 seconds later,
    /// because destroying a parent destroys its children; detached, they stop emitting and go after
    /// 1 or 0.15 seconds.
    /// </summary>
    void Release_Bullet()
    {
        if (IsPlay == false)
        {
            return;
        }
        IsPlay = false;

        Manager_Bullet.Release_Bullet(this);


        if (Explosion_Effect != null)
        {
            Obj_Explosion_Effect = Instantiate(Explosion_Effect, this.transform.position, Quaternion.identity) as GameObject;

            Speed *= 0.5f;

        }

        ParticleSystem[] effect_list = this.GetComponentsInChildren<ParticleSystem>();

        for (int i = 0; i < effect_list.Length; i++)
        {
            effect_list[i].transform.parent = null;

            effect_list[i].enableEmission = false;

            Destroy(effect_list[i].gameObject, 1f);
        }

        ParticleEmitter[] emit_effect_list = this.GetComponentsInChildren<ParticleEmitter>();

        for (int i = 0; i < emit_effect_list.Length; i++)
        {
            emit_effect_list[i].transform.parent = null;

            emit_effect_list[i].emit = false;

            Destroy(emit_effect_list[i].gameObject, 1f);
        }

        TrailRenderer_Base[] trail_renderer = this.transform.GetComponentsInChildren<TrailRenderer_Base>();

        for (int i = 0; i < trail_renderer.Length; i++)
        {
            trail_renderer[i].gameObject.transform.parent = null;

            Destroy(trail_renderer[i].gameObject, 0.15f);
        }

        Destroy(this.gameObject, 0.1f);
    }

    /// <summary>
    /// Gathers every eligible unit within the blast radius and records each in the cooldown lists,
    /// so repeated calls within Multiple_Interval skip them. The radius is the attack's
    /// CollisionRadius, widened by the target's Body_Radius when there is a target: radius 2 plus
    /// Body_Radius 1 admits units closer than 3, compared squared as 9. Dead, waiting and already
    /// hit units are skipped, as are EnemyTeam_01 units whose distance entry for the owner's
    /// Team_Position exceeds 30*30.
    /// </summary>
    List<Unit_Base> Make_Collision_List()
    {
        List<Unit_Base> collision_list = new List<Unit_Base>();


        float my_distance = 0f;
        float my_radius = 0f;


        if (Target_Unit != null)
        {
            my_radius = Target_Unit.Body_Radius + Attack.Attack_Data.CollisionRadius;
        }
        else
        {
            my_radius = Attack.Attack_Data.CollisionRadius;
        }



        for (int i = 0; i < My_Unit.List_Enemys.Count; i++)
        {
            if (My_Unit.List_Enemys[i] == null || My_Unit.List_Enemys[i].IsDead == true || My_Unit.List_Enemys[i].IsWait == true)
            {
                continue;
            }
            if (((My_Unit.List_Enemys[i].Camp == Unit_Camp.EnemyTeam_01 && My_Unit.List_Enemys[i].List_EnemyInfos[My_Unit.Team_Position].Distance > 30 * 30)))
            {
                continue;
            }
            if (List_AttackedUnit.IndexOf(My_Unit.List_Enemys[i]) != -1)
            {
                continue;
            }

            my_distance = (My_Unit.List_Enemys[i].Body_Collision - transform.position).sqrMagnitude;

            if (my_distance < my_radius * my_radius)
            {
                collision_list.Add(My_Unit.List_Enemys[i]);
                List_AttackedUnit.Add(My_Unit.List_Enemys[i]);
                List_AttackedUnitTime.Add(Bullet_Data.Multiple_Interval);
            }
        }

        // Map objects are candidates only for hero owners, and the three styles in the switch are
        // never hit.
        if (My_Unit.IsHero)
        {
            for (int i = 0; i < Manager_Stage.Instance.List_MapObjects.Count; i++)
            {
                if (Manager_Stage.Instance.List_MapObjects[i] == null || Manager_Stage.Instance.List_MapObjects[i].IsDead == true)
                {
                    continue;
                }
                switch (Manager_Stage.Instance.List_MapObjects[i].Data.Style)
                {
                    case MapObject_Style.폭팔물:
                    case MapObject_Style.트랩:
                    case MapObject_Style.버프:
                        continue;
                }

                if (List_AttackedUnit.IndexOf(Manager_Stage.Instance.List_MapObjects[i]) != -1)
                {
                    continue;
                }

                my_distance = (Manager_Stage.Instance.List_MapObjects[i].Body_Collision - transform.position).sqrMagnitude;

                if (my_distance < my_radius * my_radius)
                {
                    collision_list.Add(Manager_Stage.Instance.List_MapObjects[i]);
                    List_AttackedUnit.Add(Manager_Stage.Instance.List_MapObjects[i]);
                    List_AttackedUnitTime.Add(Bullet_Data.Multiple_Interval);
                }
            }
        }

        return collision_list;
    }


    /// <summary>
    /// With IsTargetting and IsGuide only the locked target is tested: null if already hit, the
    /// target itself if dead or in range. Otherwise enemies and, for hero owners, map objects are
    /// scanned, and the last one in range is returned, so a map object in range wins over an enemy.
    /// </summary>
    Unit_Base CheckCollision()
    {

        if (Bullet_Data.IsTargetting && Bullet_Data.IsGuide)
        {
            if (Target_Unit != null)
            {
                if (Target_Unit.IsDead == false)
                {
                    if (List_AttackedUnit.IndexOf(Target_Unit) != -1)
                    {
                        return null;
                    }

                    float my_distance = (transform.position - Target_Unit.Body_Collision).sqrMagnitude;
                    if (my_distance <= (Target_Unit.Body_Radius + Bullet_Data.CollisionRadius) * (Target_Unit.Body_Radius + Bullet_Data.CollisionRadius))
                    {
                        return Target_Unit;
                    }
                }
                else
                {
                    return Target_Unit;
                }
            }
        }
        else
        {


            float my_distance = 200f;
            Unit_Base target_action = null;
            for (int i = 0; i < My_Unit.List_Enemys.Count; i++)
            {
                if (My_Unit.List_Enemys[i] == null || My_Unit.List_Enemys[i].IsWait == true || My_Unit.List_Enemys[i].IsDead == true)
                {
                    continue;
                }
                if (((My_Unit.List_Enemys[i].Camp == Unit_Camp.EnemyTeam_01 && My_Unit.List_Enemys[i].List_EnemyInfos[My_Unit.Team_Position].Distance > 30 * 30)))
                {
                    continue;
                }

                if (List_AttackedUnit.IndexOf(My_Unit.List_Enemys[i]) != -1)
                {
                    continue;
                }

                my_distance = (My_Unit.List_Enemys[i].Body_Collision - transform.position).sqrMagnitude;

                if (my_distance < (My_Unit.List_Enemys[i].Body_Radius + Bullet_Data.CollisionRadius) * (My_Unit.List_Enemys[i].Body_Radius + Bullet_Data.CollisionRadius))
                {
                    target_action = My_Unit.List_Enemys[i];
                }
            }

            if (My_Unit.IsHero)
            {
                for (int i = 0; i < Manager_Stage.Instance.List_MapObjects.Count; i++)
                {
                    if (Manager_Stage.Instance.List_MapObjects[i] == null || Manager_Stage.Instance.List_MapObjects[i].IsDead == true)
                    {
                        continue;
                    }
                    if (Manager_Stage.Instance.List_MapObjects[i].Data.Style == MapObject_Style.폭팔물 ||
                        Manager_Stage.Instance.List_MapObjects[i].Data.Style == MapObject_Style.트랩 ||
                        Manager_Stage.Instance.List_MapObjects[i].Data.Style == MapObject_Style.버프)
                    {
                        continue;
                    }

                    if (List_AttackedUnit.IndexOf(Manager_Stage.Instance.List_MapObjects[i]) != -1)
                    {
                        continue;
                    }

                    my_distance = (Manager_Stage.Instance.List_MapObjects[i].Body_Collision - transform.position).sqrMagnitude;

                    if (my_distance < (Manager_Stage.Instance.List_MapObjects[i].Body_Radius + Bullet_Data.CollisionRadius) * (Manager_Stage.Instance.List_MapObjects[i].Body_Radius + Bullet_Data.CollisionRadius))
                    {
                        target_action = Manager_Stage.Instance.List_MapObjects[i];
                    }
                }
            }

            return target_action;
        }

        return null;

    }

    /// <summary>
    /// Sets the position absolutely each tick on a 45-degree arc: power·cos45·t along local Z and
    /// the same minus 16·t² along Y, rotated by rot and added to posOrg.
    /// </summary>
    void Update_Balistic()
    {
        timeT += Manager_Stage.FixedDeltaTime;

        // Distance Calc
        float X = power * Cos(45) * (timeT);
        // Height Calc
        float Y = power * Cos(45) * (timeT) - (4 * 4) * (timeT) * (timeT);

        Vector3 temp = new Vector3(0, Y, X);

        temp = rot * temp;

        transform.position = posOrg + temp;

    }

    float Cos(float deg)
    {
        return Mathf.Cos(deg * Mathf.Deg2Rad);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + Move_Dir * 5f);
    }
}
