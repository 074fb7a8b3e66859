/*
 * Monster tied to a LongMonsterCtrl parent that chases a target. Update turns it toward the target
 * and moves it forward. FixedUpdate chooses speeds from the flat distance and applies collision
 * push-back, and the trigger hooks react to nearby role boxes. SetMonsterInfo must run before it
 * moves. It dies when lifeTime runs out, on touching the player, or through ParentDeath, and
 * DeathAni then asks the parent for a replacement.
 */
using UnityEngine;

public class FightMonsterCtrl : MonsterCtrl
{
    /// <summary>
    /// Set in FixedUpdate once within 1 unit of the target while the player lives. Update then aims
    /// 2 units above the target with a full 3D turn. Nothing here sets it back to false, including
    /// SetMonsterInfo.
    /// </summary>
    private bool isLocking;
    private LongMonsterCtrl parentCtrl;
    public FightMonsterCtrl(GameObject _go, ZombieData _data) : base(_go, _data)
    {
        // SetMonsterInfo places the monster at this height.
        Height = 3.5f;
    }

    public virtual void SetMonsterInfo(Transform _target, Vector3 _pos, LongMonsterCtrl _parent)
    {
        this.pursuitTarget = _target;
        // The spawn height is forced to Height, whatever y the caller passed.
        _pos.y = Height;
        transform.position = _pos;
        this.parentCtrl = _parent;
        gameobject.SetActive(true);
        this.isPursuit = true;
        this.isDeath = false;
        // Re-enables the collider that DeathAni disabled, so a pooled monster can take part in
        // triggers again.
        collider.enabled = true;
        animator.SetTrigger("Move");
    }

    public override void Update()
    {
        if (!isPursuit)
        {
            return;

        }

        if (isDeath)
        {
            return;
        }

        if (pursuitTarget != null)
        {
            // With no target, targetPos keeps its last value and the monster heads for that point.
            targetPos = pursuitTarget.position;
        }

        curPos = transform.position;
        Vector3 targetDir = (targetPos - curPos).normalized;
        float offsetAngle = Vector3.Angle(transform.forward, targetDir);
        // Example: with a 90 degree gap and a turnSpeed of 180, turnTime is 0.5 s. At a deltaTime
        // of 0.02, factor is 0.04, which turns about 3.6 degrees this frame, close to turnSpeed
        // degrees per second. With no gap, factor stays 1 and the rotation snaps.
        float turnTime = offsetAngle / turnSpeed;
        float factor = 1;
        if (turnTime > Mathf.Epsilon)
        {
            factor = Time.deltaTime / turnTime;
        }

        Vector3 dir = targetPos - curPos;
        Quaternion toRotation;        
        if (!isLocking)
        {
            // Flattening dir turns the monster only around the vertical axis.
            dir.y = 0;
            toRotation = Quaternion.LookRotation(dir, Vector3.up);
        }
        else
        {
            Vector3 tempTarget = targetPos;
            tempTarget.y += 2;
            dir = tempTarget - curPos;
            toRotation = Quaternion.LookRotation(dir);
        }
          

        // Slerp clamps factor to 1, so a very short turnTime snaps to the target rotation.
        transform.rotation = Quaternion.Slerp(transform.rotation,toRotation,factor);
        // Translate works in local space, so it moves along its own facing at curMoveSpeed.
        transform.Translate(Vector3.forward * curMoveSpeed * Time.deltaTime);

        // lifeTime counts down only while pursuing and alive.
        lifeTime -= Time.deltaTime;
        if (lifeTime <= 0)
        {
            DeathAni();
        }

    }

    public override void FixedUpdate()
    {
        if (!isPursuit)
        {
            return;
        }

        if (isDeath)
        {
            return;
        }

        Vector3 dirNormal = targetPos - curPos;
        Vector3 forward = transform.forward;
        float dot = Vector3.Dot(forward.normalized, dirNormal.normalized);
        Vector3 cross = Vector3.Cross(forward, dirNormal);

        // Distances are compared on the XZ plane so that height differences do not affect the
        // speed choice.
        Vector3 curPos1 = curPos;
        curPos1.y = 0;
        Vector3 targetPos1 = targetPos;
        targetPos1.y = 0;

        // Beyond ZombieAccDistance it uses the high move and turn speeds, between that and 1 unit
        // the normal ones, and within 1 unit it switches to locking while the player is alive.
        if (Vector3.Distance(curPos1, targetPos1) > Singletion<GameManager>.Instance.ZombieAccDistance)
        {
            SetMoveSpeed(moveSpeedHight, false);
            SetTurnSpeed(turnSpeedHight, false);
        }
        else if (Vector3.Distance(curPos1, targetPos1) > 1f)
        {
            SetMoveSpeed(moveSpeedNormal, false);
            SetTurnSpeed(turnSpeedNormal, false);            
        }
        else if(!Singletion<GameEntityManager>.Instance.playerCtrl.isDeath)
        {
            isLocking = true;
        }

        // Moves away from the last touched role along CollisonDeviation, scaled by radius and
        // deltaTime. Zeroing the vector makes each push apply once until a trigger sets it again.
        if (isCollisonDeviation)
        {
            transform.position -= CollisonDeviation * radius * Time.deltaTime;
            CollisonDeviation = Vector3.zero;
        }
    }

    protected override void TriggerEnter(Collider other)
    {
        // other must carry a BoxTriggerComponent; otherwise boxTrigger is null and the next line
        // throws.
        BoxTriggerComponent boxTrigger = other.gameObject.GetComponent<BoxTriggerComponent>();
        if (boxTrigger.boxType != BoxType.Role)
        {
            return;
        }
        Vector3 dirNormal = other.transform.position - transform.position;
        dirNormal.y = 0;
        Vector3 forward = transform.forward;
        float dot = Vector3.Dot(forward.normalized, dirNormal.normalized);
        Vector3 cross = Vector3.Cross(forward, dirNormal);

        // Only another monster in front (dot above 0) is handled here. A dot below 0.5 means it
        // lies more than 60 degrees off the facing.
        if (boxTrigger.roleType == RoleType.Monster)
        {
            if (dot > 0)
            {
                if (dot < 0.5f)
                {
                    // A nonzero cross.y means the other lies to one side; zero means it lies
                    // straight ahead.
                    if (cross.y != 0)
                    {
                        // Casts toward the other monster to get its surface normal. The facing is
                        // then replaced by forward reflected about that normal, as an absolute
                        // rotation from world forward.
                        RaycastHit[] hits = Physics.RaycastAll(transform.position, dirNormal.normalized, 100);
                        if (hits != null && hits.Length > 0)
                        {
                            for (int i = 0; i < hits.Length; i++)
                            {
                                RaycastHit hit1 = hits[i];
                                if (hit1.collider.gameObject == other.gameObject)
                                {
                                    Vector3 reflectDir = Vector3.zero;
                                    Vector3 inDir = transform.TransformDirection(Vector3.forward);
                                    reflectDir = Vector3.Reflect(inDir, hit1.normal);

                                    Quaternion quat = Quaternion.FromToRotation(Vector3.forward, reflectDir);
                                    transform.rotation = quat;
                                    break;
                                }
                            }

                        }
                    }
                    
                }

                // A slower role ahead lowers this monster's speed to match it.
                if (other.GetComponent<BoxTriggerComponent>().goCtrl is RoleCtrl)
                {
                    float otherSpeed = (other.GetComponent<BoxTriggerComponent>().goCtrl as RoleCtrl).moveSpeed;
                    if (otherSpeed < curMoveSpeed)
                    {
                        SetMoveSpeed((other.GetComponent<BoxTriggerComponent>().goCtrl as RoleCtrl).moveSpeed, true);
                    }
                }
                // Stores the direction toward the other box; FixedUpdate subtracts it, pushing
                // this monster back.
                isCollisonDeviation = true;
                CollisonDeviation = dirNormal.normalized;

            }
        }
        else if (boxTrigger.roleType == RoleType.Player)
        {
            // Touching the player sets lifeTime to 0, so the next Update calls DeathAni.
            lifeTime = 0;
        }
    }

    protected override void TriggerStay(Collider other)
    {
        BoxTriggerComponent boxTrigger = other.gameObject.GetComponent<BoxTriggerComponent>();
        if (boxTrigger.boxType != BoxType.Role)
        {
            return;
        }
        Vector3 dirNormal = other.transform.position - transform.position;
        dirNormal.y = 0;
        Vector3 forward = transform.forward;
        float dot = Vector3.Dot(forward.normalized, dirNormal.normalized);
        Vector3 cross = Vector3.Cross(forward, dirNormal);

        // Unlike TriggerEnter, this applies to any role box in front, the player included, and
        // never reflects the facing.
        if (dot > 0)
        {
            isCollisonDeviation = true;
            CollisonDeviation = dirNormal.normalized;

            if (other.GetComponent<BoxTriggerComponent>().goCtrl is RoleCtrl)
            {
                float otherSpeed = (other.GetComponent<BoxTriggerComponent>().goCtrl as RoleCtrl).moveSpeed;
                if (otherSpeed < curMoveSpeed)
                {
                    SetMoveSpeed((other.GetComponent<BoxTriggerComponent>().goCtrl as RoleCtrl).moveSpeed, true);
                }
            }
        }
    }

    /// <summary>
    /// Entry point for the parent to kill this monster through the normal death path.
    /// </summary>
    public void ParentDeath()
    {
        DeathAni();
    }

    protected override void DeathAni()
    {
        isDeath = true;
        collider.enabled = false;
        // Score is added only while GameManager's isDeath is false.
        if (!Singletion<GameManager>.Instance.isDeath)
        {
            Singletion<GameManager>.Instance.curScore += score;
        }
        Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.BatDeath));
        Singletion<GameEntityManager>.Instance.CreateEffect(4, transform.position);
        // The monster is returned to the pool before the parent creates its replacement.
        // parentCtrl comes from SetMonsterInfo, so a null parent would throw here.
        Singletion<GameEntityManager>.Instance.RecoveryMonster(this);                
        parentCtrl.CreateFight();
    }
}
