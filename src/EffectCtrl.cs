/*
 * Controller for a spawned particle effect. After 3 seconds of Update it asks GameEntityManager to
 * recover it, and when destroyed it gives its GameObject back to GamePoolManager under its effect
 * ID. Pause and resume stop and restart its ParticleSystem.
 */
using UnityEngine;

public class EffectCtrl : BaseCtrl
{
    private int effectId;
    private float curTime;
    public EffectCtrl(int _id, Vector3 _pos,GameObject _go) : base(_go)
    {
        this.effectId = _id;
        this.transform.position = _pos;
    }

    public override void Update()
    {
        this.curTime += Time.deltaTime;
        // curTime only grows here, so once 3 seconds have passed, each further Update calls
        // RecoveryEffect again.
        if (curTime >= 3f)
        {
            Singletion<GameEntityManager>.Instance.RecoveryEffect(this);
        }
    }

    protected override void OnDestroy()
    {
        GamePoolManager.RecoverEffect(effectId,gameobject);
    }

    public override void OnPause()
    {
        base.OnPause();
        if (gameobject != null)
        {
            // Assumes the object carries a ParticleSystem; without one, ps is null and the call
            // throws.
            ParticleSystem ps = gameobject.GetComponent<ParticleSystem>();
            ps.Pause();
        }
    }

    public override void OnContinue()
    {
        base.OnContinue();
        if (gameobject != null)
        {
            ParticleSystem ps = gameobject.GetComponent<ParticleSystem>();
            ps.Play();
        }
    }
}
