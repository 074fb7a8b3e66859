/*
 * Controls the player, which moves forward every frame at moveSpeed and steers from TurnDirection,
 * set from outside. Contact with a monster takes one point from the shared GameManager.life, shows
 * the invincibility object and refreshes the damage effect, once per hit window. After Recive has
 * set isRevive, Update also times the hit window and handles death. It also runs an energy meter
 * that fills while a living monster is within AlarmedDistance; a full meter brings a faster speed,
 * combo scoring and the combo camera until it drains to zero. VigilanceFade drives the warning
 * image through one DOTween fade at a time.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCtrl : RoleCtrl
{
    /// <summary>
    /// Set from outside: a per-frame rotation direction in Custom mode, an absolute Euler angle
    /// otherwise.
    /// </summary>
    public Vector3 TurnDirection;
    protected int roleID;
    protected int index;
    protected string roleName;
    protected int life;
    protected float roleMoveSpeed;
    protected float roleTurnSpeed;
    /// <summary>
    /// Move speed used while accelerating.
    /// </summary>
    protected float alarmedSpeed;
    /// <summary>
    /// Energy gained per second while alarmed.
    /// </summary>
    protected float energySpeed;
    protected bool isCollison;
    protected float cTime;
    public bool isDeath;
    /// <summary>
    /// Stays false until Recive; until then Update skips the hit timer, death and energy logic.
    /// </summary>
    private bool isRevive;
    private Image Vigilance;
    private Image energyImage;
    /// <summary>
    /// True while the full-meter acceleration lasts.
    /// </summary>
    private bool isAcc;

    private int effectId;
    private GameObject effect;
    private GameObject invincible;
    /// <summary>
    /// Current fade of the Vigilance image; curEndValue holds its target alpha.
    /// </summary>
    private Tweener tweener;
    private float curEndValue;

    public PlayerCtrl(GameObject _go,RoleData _data) : base(_go)
    {
        roleType = RoleType.Player;
        transform.position = new Vector3(0, 0, 0);
        transform.eulerAngles = Vector3.zero;
        AddTriggerComponent<BoxTriggerComponent>(this, BoxType.Role, RoleType.Player);

        roleID = _data.ID;
        index = _data.Index;
        roleName = _data.Name;
        life = 100;
        roleMoveSpeed = _data.Speed;
        roleTurnSpeed = _data.TurnSpeed;
        energySpeed = _data.GetEnergy;
        alarmedSpeed = _data.SpeedHigh;

        moveSpeed = roleMoveSpeed;
        turnSpeed = roleTurnSpeed;
        Vigilance = transform.Find("Canvas/Vigilance").GetComponent<Image>();
        energyImage = transform.Find("Canvas/Energy").GetComponent<Image>();
        // A zero-duration forced fade to alpha 0 starts the warning image hidden.
        VigilanceFade(0, 0, true);
        energyImage.fillAmount = 0;
        invincible = transform.Find("Invincible").gameObject;
        invincible.SetActive(false);

        // Starts with effect 1, the one SetEffect shows at three or more lives.
        effectId = 1;
        effect = GamePoolManager.CreateEffect(1, transform);
        effect.transform.localPosition = new Vector3(0, 0.2f, -0.5f);
        effect.transform.rotation = transform.rotation;

        collider.enabled = true;
    }

    public override void Update()
    {
        if (isDeath)
        {
            return;
        }

        // Tap mode (Custom) turns by a per-frame input that is then cleared; other modes ease
        // toward an absolute joystick angle.
        if (Singletion<GameManager>.Instance.operation == (int)OperationModel.Custom)
        {
            // TurnDirection (0, 1, 0) with turnSpeed 90 and a 0.02 s frame turns 1.8°; clearing it
            // stops the turn when no input arrives next frame.
            transform.Rotate(TurnDirection * turnSpeed * Time.deltaTime);
            TurnDirection = Vector3.zero;
        }
        else
        {
            Quaternion target = Quaternion.Euler(TurnDirection) * Quaternion.identity;
            // Each frame covers twice deltaTime of the remaining rotation, slowing as it nears the
            // target.
            transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * 2);
            //目标角度与当前角度小于1°时已经转向完成，可把玩家角度设置为摇杆角度
            if (Quaternion.Angle(target, transform.rotation) < 1)
            {
                transform.rotation = target;
            }
        }

        // Local-space move at moveSpeed directly, with no easing.
        transform.Translate(Vector3.forward * moveSpeed * Time.deltaTime);

        //=====》角色的无敌状态
        if (!isRevive)
        {
            return;
        }
        // Closes the hit window two seconds after the hit that reset cTime, hiding the
        // invincibility object.
        if (isCollison)
        {
            cTime += Time.deltaTime;
            if (cTime >= 2) //角色无敌时间
            {
                isCollison = false;
                invincible.SetActive(false);
                cTime = 0;
            }
        }
        if (Singletion<GameManager>.Instance.life <= 0)
        {
            isDeath = true;
            collider.enabled = false;
            animator.SetTrigger("Dying");
            energyImage.fillAmount = 0;
            isAcc = false;            
            // The shot is a square as wide as the screen, centred vertically: 1080 × 1920 gives y
            // = 420. UI updates, effect recovery and the revive prompt run in the callback after
            // the shot.
            Singleton<TakePhoto>.Instance.Shoot(0, (Screen.height - Screen.width) / 2, Screen.width, Screen.width, (_t) =>
            {
                UIManager.Instance.GetPage<UIGameRun>().SetPhoto(_t);
                UIManager.Instance.GetPage<UIGameRun>().SetAccPanel();
                Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.ManDeath));
                if (effect != null)
                {
                    GamePoolManager.RecoverEffect(effectId, effect);
                    effect = null;
                }
                VigilanceFade(0, 0, true);
                invincible.SetActive(false);
                Singletion<GameEntityManager>.Instance.CreateEffect(4, transform.position);
                UIManager.Instance.GetPage<UIGameRun>().OpenRecive();
            });
            return;
        }
        //判断怪物是否在范围内变换速度
        List<MonsterCtrl> monCond = Singletion<GameEntityManager>.Instance.monsters.FindAll(m => m.isDeath == false);
        Vector3 p = transform.position;
        p.y = 0;
        bool isAlarmed = false;
        for (int i = 0; i < monCond.Count; i++)
        {
            GameObject monsterObj = monCond[i].gameobject;
            Vector3 monsterPos = monsterObj.transform.position;
            monsterPos.y = 0;
            if (Vector3.Distance(p, monsterPos) <= Singletion<GameManager>.Instance.AlarmedDistance)
            {
                isAlarmed = true;
                break;
            }
        }
        if (isAlarmed)
        {
            Singletion<GameManager>.Instance.energy += energySpeed * Time.deltaTime;
            // Clamping to EnergyMax lets the equality check below succeed exactly.
            Singletion<GameManager>.Instance.energy = Singletion<GameManager>.Instance.energy > Singletion<GameManager>.Instance.EnergyMax ? Singletion<GameManager>.Instance.EnergyMax : Singletion<GameManager>.Instance.energy;
            energyImage.fillAmount = Singletion<GameManager>.Instance.energy / Singletion<GameManager>.Instance.EnergyMax;
            // VigilanceFade ignores repeated calls with the same target, so calling it every frame
            // does not restart the fade.
            VigilanceFade(1, 0.5f, false);
            if (Singletion<GameManager>.Instance.energy == Singletion<GameManager>.Instance.EnergyMax)
            {
                // Sound and animation fire only on entering acceleration; the other settings are
                // reapplied every frame the meter is full.
                if (!isAcc)
                {
                    Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.AccStart));
                    animator.SetTrigger("Move2");
                }                
                isAcc = true;
                Singletion<GameManager>.Instance.isCombo = true;
                moveSpeed = alarmedSpeed;
                Singletion<GameEntityManager>.Instance.CameraCtrl.SetState((int)CameraState.Combo);
                UIManager.Instance.GetPage<UIGameRun>().SetAccPanel();
            }
        }
        else
        {
            VigilanceFade(0, 0.5f, false);
            if (!isAcc)
            {
                // Outside acceleration, a partly filled meter drains at ConsumeSpeed while no
                // monster is near.
                if (Singletion<GameManager>.Instance.energy > 0)
                {
                    Singletion<GameManager>.Instance.energy -= Singletion<GameManager>.Instance.ConsumeSpeed * Time.deltaTime;
                    Singletion<GameManager>.Instance.energy = Singletion<GameManager>.Instance.energy < 0 ? 0 : Singletion<GameManager>.Instance.energy;
                    energyImage.fillAmount = Singletion<GameManager>.Instance.energy / Singletion<GameManager>.Instance.EnergyMax;
                }
            }
        }
        if (isAcc)
        {
            // Acceleration drains even while alarmed, after any gain above. With EnergyMax 100,
            // ConsumeSpeed 20 and no monster near, it lasts 5 s. Clamping at 0 makes the end check
            // exact.
            Singletion<GameManager>.Instance.energy -= Singletion<GameManager>.Instance.ConsumeSpeed * Time.deltaTime;
            Singletion<GameManager>.Instance.energy = Singletion<GameManager>.Instance.energy < 0 ? 0 : Singletion<GameManager>.Instance.energy;
            energyImage.fillAmount = Singletion<GameManager>.Instance.energy / Singletion<GameManager>.Instance.EnergyMax;
            if (Singletion<GameManager>.Instance.energy == 0)
            {
                Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.AccEnd));
                isAcc = false;
                // Ending the boost resets combo state and the camera and restores the base speed.
                Singletion<GameManager>.Instance.isCombo = false;
                Singletion<GameManager>.Instance.comboCount = 0;
                Singletion<GameEntityManager>.Instance.CameraCtrl.SetState((int)CameraState.Normal);
                UIManager.Instance.GetPage<UIGameRun>().SetAccPanel();
                moveSpeed = roleMoveSpeed;
                animator.SetTrigger("Move1");
            }
        }
    }

    protected override void TriggerEnter(Collider other)
    {
        BoxTriggerComponent trigger = other.gameObject.GetComponent<BoxTriggerComponent>();
        if (trigger.boxType != BoxType.Role)
        {
            return;
        }

        // Only monsters hurt the player. One life is lost per window; later contacts change
        // nothing until Update's timer clears isCollison.
        if (trigger.roleType == RoleType.Monster)
        {
            if (!isCollison)
            {
                Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.ManInjured));
                Singletion<GameManager>.Instance.life--;
                Singleton<SoundManage>.Instance.PlayShcok();
                invincible.SetActive(true);
                SetEffect();
                UIManager.Instance.GetPage<UIGameRun>().SetHp();
                cTime = 0;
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

        if (trigger.roleType == RoleType.Monster)
        {
            // Staying in contact costs another life once that window has been cleared.
            if (!isCollison)
            {
                Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.ManInjured));
                Singletion<GameManager>.Instance.life--;
                Singleton<SoundManage>.Instance.PlayShcok();
                invincible.SetActive(true);
                SetEffect();
                UIManager.Instance.GetPage<UIGameRun>().SetHp();
                cTime = 0;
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
    }

    protected override void OnDestroy()
    {
        RemoveComponent<BoxTriggerComponent>();
        // Returns the object to GamePoolManager under roleID.
        GamePoolManager.RecoverRole(roleID, gameobject);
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

    protected virtual void SetEffect()
    {
        RecoverEffect();
        // Same life-to-effect mapping as the monsters, read from GameManager.life; at 0 or below
        // the old effect is only removed.
        if (Singletion<GameManager>.Instance.life >= 3)
        {
            effectId = 1;
            effect = GamePoolManager.CreateEffect(1, transform);
        }
        else if (Singletion<GameManager>.Instance.life == 2)
        {
            effectId = 2;
            effect = GamePoolManager.CreateEffect(2, transform);
        }
        else if (Singletion<GameManager>.Instance.life == 1)
        {
            effectId = 3;
            effect = GamePoolManager.CreateEffect(3, transform);
        }
        else
        {
            return;
        }
        effect.transform.localPosition = new Vector3(0, 0.2f, -0.5f);
        effect.transform.rotation = transform.rotation;
    }

    public void ReciveAnimation()
    {
        // Only sets the Move1 trigger; Recive leaves the animation alone.
        animator.SetTrigger("Move1");
    }

    public void Recive()
    {
        // Restores a living, non-accelerating player with an empty meter and the normal camera;
        // setting isRevive enables the later part of Update.
        isRevive = true;
        isDeath = false;
        collider.enabled = true;
        isAcc = false;
        moveSpeed = roleMoveSpeed;
        Singletion<GameManager>.Instance.energy = 0;
        Singletion<GameManager>.Instance.isCombo = false;
        Singletion<GameManager>.Instance.comboCount = 0;
        Singletion<GameEntityManager>.Instance.CameraCtrl.SetState((int)CameraState.Normal);
        UIManager.Instance.GetPage<UIGameRun>().SetAccPanel();
        energyImage.fillAmount = 0;
        SetEffect();
    }

    #region DOTween

    private void DetectionTweener()
    {
        if (tweener == null)
        {
            return;
        }
        // An unfinished previous fade is killed so it does not fight the new one.
        if (!tweener.IsComplete())
        {
            tweener.Kill();
        }
    }

    private void VigilanceFade(float _endValue, float _duration, bool _isNow = false)
    {
        // _isNow forces a restart even when the target alpha is unchanged; otherwise a fade toward
        // the same alpha is left alone.
        if (!_isNow && tweener != null && curEndValue == _endValue)
        {
            return;
        }
        DetectionTweener();
        curEndValue = _endValue;
        // DOFade animates the Image's alpha to _endValue over _duration seconds.
        tweener = Vigilance.DOFade(_endValue, _duration);
    }
    #endregion

    #region effect
    private void RecoverEffect()
    {
        if (effect != null)
        {
            // Nulling the field makes repeat calls do nothing.
            GamePoolManager.RecoverEffect(effectId, effect);
            effect = null;
        }
    }
    #endregion
}
