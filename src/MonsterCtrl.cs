/*
 * Drives one pooled chasing monster. SetMonsterInfo places it at a random offset around a target
 * and starts pursuit, Update steers and moves it toward that target, FixedUpdate picks the speeds
 * and applies collision push-back, and LateUpdate eases the current speeds toward those picks. The
 * trigger callbacks react to other monsters and to the player: the monster matches speed, steers
 * aside, sets a push direction, and loses one life per two-second hit window. When life reaches
 * zero, DeathAni scores the kill and plays the effects and sounds, then Update sinks the body
 * before handing it back to GameEntityManager.
 */
using DG.Tweening;
using UnityEngine;

public class MonsterCtrl : RoleCtrl
{
    private int zombieID;
    private int zombieIndex;
    private string zombieName;
    protected int life;
    protected float moveSpeedLow;
    protected float moveSpeedNormal;
    protected float moveSpeedHight;
    protected float turnSpeedLow;
    protected float turnSpeedNormal;
    protected float turnSpeedHight;
    protected int score;
    public int zombieType;
    protected float lifeTime;
    protected float Height;
    protected float radius;
    protected bool isPursuit;
    protected Transform pursuitTarget;
    /// <summary>
    /// Speed actually used to move. LateUpdate eases it toward the inherited moveSpeed, which is
    /// the target that SetMoveSpeed sets.
    /// </summary>
    protected float curMoveSpeed;
    protected float curTurnSpeed;
    /// <summary>
    /// Signed rate stored by SetMoveSpeed: the speed gap divided by ZombieAccTime or ZombieDecTime.
    /// </summary>
    private float aSpeed;
    private float aTurnSpeed;
    protected Vector3 targetPos;
    protected Vector3 curPos;
    private float timer;
    /// <summary>
    /// Flattened unit direction toward the role last touched. FixedUpdate moves away from it and
    /// then zeroes it, so triggers must set it again each step to keep pushing.
    /// </summary>
    protected Vector3 CollisonDeviation;
    protected bool isCollisonDeviation;
    /// <summary>
    /// Open hit window: while true, contacts cost no further life, and Update clears it two seconds
    /// after the hit that reset cTime.
    /// </summary>
    protected bool isCollison;
    protected float cTime;
    public bool isDeath;
    /// <summary>
    /// 1 when the last hit came from a role ahead, 2 otherwise; it picks the Dying1 or Dying2
    /// animation trigger.
    /// </summary>
    private int hitDirection;
    private float deathTime;
    /// <summary>
    /// Pool key of the attached effect, needed to hand it back in RecoverEffect.
    /// </summary>
    protected int effectId;
    protected GameObject effect;

    public MonsterCtrl(GameObject _go,ZombieData _data) : base(_go)
    {
        roleType = RoleType.Monster;
        // Stays inactive until SetMonsterInfo places it and switches it on.
        gameobject.SetActive(false);
        AddTriggerComponent<BoxTriggerComponent>(this, BoxType.Role, RoleType.Monster);

        zombieID = _data.ID;
        zombieIndex = _data.Index;
        zombieName = _data.Name;
        life = _data.Life;
        moveSpeedLow = _data.SpeedLow;
        moveSpeedNormal = _data.Speed;
        moveSpeedHight = _data.SpeedHigh;
        turnSpeedLow = _data.TurnSpeedLow;
        turnSpeedNormal = _data.TurnSpeed;
        turnSpeedHight = _data.TurnSpeedHight;
        score = _data.Score;
        zombieType = _data.EnemyType;
        lifeTime = _data.Lifetime;
        
        // The snap flag sets the current values too, so from its first frame the monster moves at
        // its high speed and turns at its low rate.
        SetMoveSpeed(moveSpeedHight, true);
        SetTurnSpeed(turnSpeedLow, true);

        // The collider must be a CapsuleCollider; its radius sets the push-back distance in
        // FixedUpdate.
        radius = (collider as CapsuleCollider).radius;

        // Primary, Intermediate and Long monsters show the life-based damage effect; a flyer gets
        // its own fixed effect at a set offset.
        if (zombieType == (int)ZombieType.Primary || zombieType == (int)ZombieType.Intermediate || zombieType == (int)ZombieType.Long)
        {
            SetEffect();
        }
        else if (zombieType == (int)ZombieType.Fly)
        {
            effectId = 5;
            effect = GamePoolManager.CreateEffect(5, transform);
            effect.transform.localPosition = new Vector3(0, 1.66f, -1.34f);
        }
    }

    public virtual void SetMonsterInfo(Transform _target)
    {
        pursuitTarget = _target;
        Vector3 pos = Vector3.zero;
        // Each Random.Range(0, 2) yields 0 or 1. With equal odds this picks either a z = ±100 line
        // with x from -50 to 49, or an x = ±50 line with z from -50 to 99, all relative to the
        // target. For example, randomXZ 1 and randomSign 0 give (50, Height, z).
        int randomXZ = Random.Range(0, 2);
        int randomSign = Random.Range(0, 2);
        if (randomXZ < 1)
        {
            if (randomSign < 1)
            {
                pos = new Vector3(Random.Range(-50, 50), Height, 100);
            }
            else
            {
                pos = new Vector3(Random.Range(-50, 50), Height, -100);
            }
        }
        else
        {
            if (randomSign < 1)
            {
                pos = new Vector3(50, Height, Random.Range(-50, 100));
            }
            else
            {
                pos = new Vector3(-50, Height, Random.Range(-50, 100));
            }
        }
        transform.position = _target.position + pos;
        // Reactivating, clearing isDeath and re-enabling the collider undo what DeathAni set.
        gameobject.SetActive(true);
        isPursuit = true;
        isDeath = false;
        collider.enabled = true;
        animator.SetTrigger("Move");
    }

    public override void Update()
    {
        // A dead monster waits two seconds after DeathAni, then VanishAni sinks it a little each
        // frame until it is recovered.
        if (isDeath)
        {
            deathTime += Time.deltaTime;
            if (deathTime >= 2.0f)
            {
                VanishAni();
            }
            return;
        }
        if (!isPursuit)
        {
            return;
        }

        // With no target, the last targetPos is kept and the monster heads for that point.
        if (pursuitTarget != null)
        {
            targetPos = pursuitTarget.position;
        }

        curPos = transform.position;

        Vector3 v0 = (targetPos - curPos).normalized;
        float angle = Vector3.Angle(transform.forward, v0);

        // dTime is how many seconds a turn of this angle takes at turnSpeed degrees per second,
        // and fraction is the share covered this frame. 90° at 180°/s gives 0.5 s, so a 0.02 s
        // frame slerps 4% of the way. Facing the target leaves fraction at 1; a turnSpeed of 0
        // makes dTime infinite and fraction 0, so the monster holds its heading.
        float dTime = angle / turnSpeed;
        float fraction = 1;
        if (dTime > Mathf.Epsilon)
        {
            fraction = Time.deltaTime / dTime;
        }

        Vector3 verticalDirection = targetPos - curPos;
        // Flattening the look direction makes the monster only yaw.
        verticalDirection.y = 0;
        Quaternion quaternion = Quaternion.LookRotation(verticalDirection, Vector3.up);

        transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, fraction);
        // Translate works in local space, so this moves along the new facing at the eased
        // curMoveSpeed.
        transform.Translate(Vector3.forward * curMoveSpeed * Time.deltaTime);

        if (isCollison)
        {
            cTime += Time.deltaTime;
            if (cTime >= 2)
            {
                isCollison = false;
                cTime = 0;
            }
        }

        // DeathAni sets isDeath, so the early return above keeps it from running twice.
        if (life <= 0)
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

        Vector3 a = targetPos - curPos;
        Vector3 v1 = transform.forward;
        float arc = Vector3.Dot(v1.normalized, a.normalized);
        Vector3 dir = Vector3.Cross(v1, a); //叉乘：a指向b右手边则为正, y轴正方向

        if (!isCollisonDeviation) //偏离体的碰撞无速度
        {
            // Distance uses the positions stored by the last Update. Outside ZombieAccDistance the
            // monster aims for its high speed and turn rate, inside for the normal ones; these
            // calls do not snap, so LateUpdate eases toward them.
            if (Vector3.Distance(curPos, targetPos) > Singletion<GameManager>.Instance.ZombieAccDistance)
            {
                SetMoveSpeed(moveSpeedHight);
                SetTurnSpeed(turnSpeedHight);
            }
            else
            {
                SetMoveSpeed(moveSpeedNormal);
                SetTurnSpeed(turnSpeedNormal);
            }  
        }

        // Pushes away from the touched role at two radii per second; for example, radius 0.5 moves
        // it 1 unit per second. Zeroing the vector afterwards means the push lasts only while
        // triggers keep setting it.
        transform.position -= CollisonDeviation * radius * 2 * Time.deltaTime;
        CollisonDeviation = Vector3.zero;
        Vector3 pos = transform.position;
        // Height is then imposed as the world y.
        pos.y = Height;
        transform.position = pos;
    }

    public override void LateUpdate()
    {
        if (isDeath)
        {
            return;
        }
        SetCurMoveSpeed();
        SetCurTurnSpeed();
    }

    #region zombie的数值和状态
    //设置当前需要达到的速度，_isCurSpeed表示是否立即设置
    protected void SetMoveSpeed(float _speed, bool _isCurSpeed = false)
    {
        // With the snap flag the current speed jumps to the target, so the gap v is 0 and aSpeed
        // becomes 0.
        if (_isCurSpeed)
        {
            curMoveSpeed = _speed;
        }
        moveSpeed = _speed;
        float v = moveSpeed - curMoveSpeed;
        // A falling or equal target uses ZombieDecTime and a rising one ZombieAccTime. From 2 to 6
        // with an acceleration time of 2, aSpeed is 2.
        if (v <= 0)
        {
            aSpeed = v / Singletion<GameManager>.Instance.ZombieDecTime;    //a
        }
        else
        {
            aSpeed = v / Singletion<GameManager>.Instance.ZombieAccTime;    //a
        }
    }

    //速度变换
    private void SetCurMoveSpeed()
    {
        if (moveSpeed != curMoveSpeed)
        {
            float v = moveSpeed - curMoveSpeed;
            float dTime = Mathf.Abs(v) / aSpeed;  // v = vt + at
            float fraction = 1;
            if (dTime > Mathf.Epsilon)
            {
                fraction = Time.deltaTime / dTime;
            }
            // Each call closes a deltaTime share of the remaining gap. From 2 toward 6 with a 0.02
            // s frame the speed becomes 2.08, so it approaches the target without landing on it
            // exactly.
            curMoveSpeed = Mathf.Lerp(curMoveSpeed,moveSpeed, Time.deltaTime);
        }
    }

    //设置当前需要达到的角速度，_isCurSpeed表示是否立即设置
    protected void SetTurnSpeed(float _speed, bool _isCurSpeed = false)
    {
        if (_isCurSpeed)
        {
            curTurnSpeed = _speed;
        }
        turnSpeed = _speed;
        // The rate is spread over ZombieTurnTime in either direction; after a snap it is 0.
        aTurnSpeed = (turnSpeed - curTurnSpeed) / Singletion<GameManager>.Instance.ZombieTurnTime;
    }

    //角速度变换
    private void SetCurTurnSpeed()
    {
        if (turnSpeed != curTurnSpeed)
        {
            float v = turnSpeed - curTurnSpeed;
            float dTime = Mathf.Abs(v) / aTurnSpeed;  // v = vt + at
            float fraction = 1;
            if (dTime > Mathf.Epsilon)
            {
                fraction = Time.deltaTime / dTime;
            }
            // Eased the same way as speed. Update steers with the target turnSpeed, not with this
            // current value.
            curTurnSpeed = Mathf.Lerp(curTurnSpeed, turnSpeed, Time.deltaTime);
        }
    }
    #endregion

    protected override void TriggerEnter(Collider other)
    {
        // Every role touched is expected to carry a BoxTriggerComponent; only Role boxes are
        // handled.
        BoxTriggerComponent trigger = other.gameObject.GetComponent<BoxTriggerComponent>();
        if (trigger.boxType != BoxType.Role)
        {
            return;
        }
        //叉乘：y为负表示小于180°，y为正表示大于180°
        //点乘：>0表示锐角，=0垂直，<0钝角
        Vector3 a = other.transform.position - transform.position;
        // a is the flattened direction to the other role, and arc is the cosine between it and
        // this monster's facing, so arc > 0 means the other role is ahead.
        a.y = 0;
        Vector3 v1 = transform.forward;
        float arc = Vector3.Dot(v1.normalized, a.normalized);
        Vector3 dir = Vector3.Cross(v1, a); //叉乘：a指向b右手边则为正, y轴正方向

        if (trigger.roleType == RoleType.Monster)
        {
            if (arc > 0)
            {                
                // Only a monster ahead and off to the side, between 60° and 90° (cosine below
                // 0.5), turns this one. Its forward is reflected so the part pointing at the other
                // monster is reversed, and the monster is set to face the result.
                if (arc < 0.5 && dir.y != 0)
                {
                    //监测前方的角色
                    RaycastHit[] hits = Physics.RaycastAll(transform.position, a.normalized, 5);
                    Vector3 newDir = Vector3.zero;
                    Vector3 a1 = transform.TransformDirection(Vector3.forward);
                    newDir = Vector3.Reflect(a1, a.normalized);
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, newDir);
                    transform.rotation = rotation;
                }

                // A follower snaps down to the slower target speed of the monster ahead, so it
                // does not overrun it.
                if (trigger.goCtrl is RoleCtrl)
                {
                    float curspeed = (trigger.goCtrl as RoleCtrl).moveSpeed;
                    if ( curspeed < curMoveSpeed)
                    {
                        SetMoveSpeed((trigger.goCtrl as RoleCtrl).moveSpeed, true);
                    }
                }
                // FixedUpdate consumes this push, and speed selection stays paused until
                // TriggerExit clears the flag.
                isCollisonDeviation = true;
                CollisonDeviation = a.normalized;
                // The bump sound is skipped inside an open hit window.
                if (!isCollison)
                {
                    Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.ZombieHitZ));
                }
            }
        }
        else if (trigger.roleType == RoleType.Player)
        {
            if (arc > 0)
            {
                //获取接触车的正前方和怪物位置的叉乘
                Vector3 a2 = transform.position - other.transform.position;
                a2.y = 0;
                Vector3 v2 = other.transform.forward;
                float arc1 = Vector3.Dot(v2.normalized, a2.normalized);
                Vector3 dir1 = Vector3.Cross(v2, a2);
                // a2 and arc1 look from the player, so arc1 > 0.5 means this monster is within 60°
                // of the player's facing; it then stops moving and turning at once.
                if (arc1 > 0.5)
                {
                    SetMoveSpeed(0, true);
                    SetTurnSpeed(0, true);
                }
                else
                {
                    // Otherwise it matches a slower player's speed and eases toward its low turn
                    // rate.
                    if (trigger.goCtrl is RoleCtrl)
                    {
                        float curspeed = (trigger.goCtrl as RoleCtrl).moveSpeed;
                        if (curspeed < curMoveSpeed)
                        {
                            SetMoveSpeed((trigger.goCtrl as RoleCtrl).moveSpeed, true);
                        }
                    }
                    SetTurnSpeed(turnSpeedLow);
                }
            }
            else
            {
                // With the player behind, the monster snaps to normal speed and aims for its high
                // turn rate.
                SetMoveSpeed(moveSpeedNormal, true);
                SetTurnSpeed(turnSpeedHight);
            }
            isCollisonDeviation = true;
            CollisonDeviation = a.normalized;
            if (!isCollison)
            {
                Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.ZombieHit));
            }
        }
        // Contact with a thrower costs no life; any other role does. The cast assumes every
        // Monster role has a MonsterCtrl.
        if (trigger.roleType != RoleType.Monster || (trigger.goCtrl as MonsterCtrl).zombieType != (int)ZombieType.Throw)
        {
            // The first contact in a window costs one life and refreshes the damage effect; later
            // contacts change nothing until Update closes the window.
            if (!isCollison)
            {
                life--;
                SetEffect();
                cTime = 0;
                hitDirection = arc > 0 ? 1 : 2;
            }
            isCollison = true;
        }
    }

    protected override void TriggerStay(Collider other)
    {
        BoxTriggerComponent trigger = other.gameObject.GetComponent<BoxTriggerComponent>();
        if (trigger.boxType != BoxType.Role)
        {
            return;
        }

        Vector3 a = other.transform.position - transform.position;
        a.y = 0;
        Vector3 v1 = transform.forward;
        float arc = Vector3.Dot(v1.normalized, a.normalized);
        Vector3 dir = Vector3.Cross(v1, a); //叉乘：a指向b右手边则为正, y轴正方向

        //对被碰撞的残影来说，碰撞事件是一直存在的，所以会一直修改方向变量
        if (arc > 0)
        {
            // Unlike TriggerEnter there is no split by role: any role ahead keeps the push
            // direction refreshed each physics step and caps the speed at a slower role's target.
            isCollisonDeviation = true;
            CollisonDeviation = a.normalized;
            if (trigger.goCtrl is RoleCtrl)
            {
                float curspeed = (trigger.goCtrl as RoleCtrl).moveSpeed;
                if (curspeed < curMoveSpeed)
                {
                    SetMoveSpeed((trigger.goCtrl as RoleCtrl).moveSpeed, true);
                }
            }
        }
        // Continuous contact with a non-thrower costs another life each time the two-second window
        // lapses.
        if (trigger.roleType != RoleType.Monster || (trigger.goCtrl as MonsterCtrl).zombieType != (int)ZombieType.Throw)
        {
            if (!isCollison)
            {
                life--;
                SetEffect();
                cTime = 0;
                hitDirection = arc > 0 ? 1 : 2;
            }
            isCollison = true;
        }
    }

    protected override void TriggerExit(Collider other)
    {
        BoxTriggerComponent trigger = other.gameObject.GetComponent<BoxTriggerComponent>();
        if (trigger.boxType != BoxType.Role)
        {
            return;
        }
        // Leaving a role clears the push and lets FixedUpdate choose speeds by distance again.
        isCollisonDeviation = false;
        CollisonDeviation = Vector3.zero;
    }

    protected override void OnDestroy()
    {
        RemoveComponent<BoxTriggerComponent>();
        // Returns the object to GamePoolManager under zombieID.
        GamePoolManager.RecoverZombie(zombieID, gameobject);
    }

    public override void OnPause()
    {
        // The base call turns the Animator off; the particle effect is paused with it.
        base.OnPause();
        if (effect != null)
        {
            effect.GetComponent<ParticleSystem>().Pause();
        }
    }

    public override void OnContinue()
    {
        base.OnContinue();
        if (effect != null)
        {
            effect.GetComponent<ParticleSystem>().Play();
        }
    }

    protected virtual void DeathAni()
    {
        isDeath = true;
        // Disabling the collider takes the body out of further collisions.
        collider.enabled = false;
        animator.SetTrigger($"Dying{hitDirection}");
        RecoverEffect();
        // Score is added only while the game is not over. During a combo each kill also adds 2 ×
        // (comboCount − 1) after the increment: the first combo kill adds 0, the second 2, the
        // third 4.
        if (!Singletion<GameManager>.Instance.isDeath)
        {
            Singletion<GameManager>.Instance.curScore += score;
            if (Singletion<GameManager>.Instance.isCombo)
            {
                Singletion<GameManager>.Instance.comboCount++;
                Singletion<GameManager>.Instance.curScore += 2 * (Singletion<GameManager>.Instance.comboCount - 1);
                UIManager.Instance.GetPage<UIGameRun>().SetComboCount();
            }
        }
        // Types without a branch here, such as Throw, play no death sound.
        if (zombieType == (int)ZombieType.Primary)
        {
            Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.NormalZombieDeath));
        }
        else if (zombieType == (int)ZombieType.Intermediate)
        {
            Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.BigZombieDeath));
        }
        else if (zombieType == (int)ZombieType.Long)
        {
            Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.LongZombieDeath));
        }
        else if (zombieType == (int)ZombieType.Fly)
        {
            Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.FlyZombieDeath));
        }
        // Effect 4 marks the spot; CreateMonster then receives 1 and the zombie indexes looked up
        // for this monster's type.
        Singletion<GameEntityManager>.Instance.CreateEffect(4, transform.position);
        Singletion<GameEntityManager>.Instance.CreateMonster(1, GameStaticDataManager.GetZombieIndexsBaseType(zombieType));
    }

    protected virtual void SetEffect()
    {
        // A flyer keeps its fixed effect.
        if (zombieType == (int)ZombieType.Fly)
        {
            return;
        }
        // The previous effect goes back to the pool first. Life 3 or more shows effect 1, life 2
        // shows effect 2, life 1 shows effect 3; at 0 or below nothing is attached.
        RecoverEffect();
        if (life >= 3)
        {
            effectId = 1;
            effect = GamePoolManager.CreateEffect(1, transform);
        }
        else if (life == 2)
        {
            effectId = 2;
            effect = GamePoolManager.CreateEffect(2, transform);
        }
        else if (life == 1)
        {
            effectId = 3;
            effect = GamePoolManager.CreateEffect(3, transform);
        }
        else
        {
            return;
        }
        // Placed slightly above and behind the monster's origin, matching its rotation.
        effect.transform.localPosition = new Vector3(0, 0.2f, -0.5f);
        effect.transform.rotation = transform.rotation;
    }

    private void VanishAni()
    {
        // Sinks 2 units per second; starting from y = 0 it reaches -3 after 1.5 s and is handed to
        // RecoveryMonster.
        transform.Translate(Vector3.down * 2.0f * Time.deltaTime);
        curPos = transform.position;
        if (curPos.y <= -3)
        {
            Singletion<GameEntityManager>.Instance.RecoveryMonster(this);
        }
    }

    private void RecoverEffect()
    {
        if (effect != null)
        {
            // Nulling the field makes repeat calls do nothing.
            GamePoolManager.RecoverEffect(effectId, effect);
            effect = null;
        }
    }
}
