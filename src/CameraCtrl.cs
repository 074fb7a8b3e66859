/*
 * Follow camera that keeps an offset from a target and looks at it. SetTargatInfo must run first:
 * it stores the target, takes the Normal offset from GameManager, activates the object and selects
 * Normal. Until then LateUpdate returns at once. SetState only changes the goal offset, and
 * LateUpdate eases the applied offset toward it each frame.
 */
using UnityEngine;

public class CameraCtrl : BaseCtrl
{
    private Vector3 normalPosDeviation;
    private Vector3 normalAngleDeviation;
    /// <summary>
    /// Combo offset: 25 up and 25 back from the target, fixed here rather than read from
    /// GameManager.
    /// </summary>
    private Vector3 comboPosDeviation = new Vector3(0, 25, -25);
    private Transform followTarget;
    private float height = 30;
    private float distance = 30;
    private bool isFollow;
    private Vector3 targetPos;
    private Vector3 targetAngle;
    /// <summary>
    /// 目标位置偏移量
    /// </summary>
    private Vector3 posDeviation;
    /// <summary>
    /// Offset applied each frame; LateUpdate moves it toward posDeviation.
    /// </summary>
    private Vector3 curPosDeviation;
    private Vector3 curAngleDeviation;
    public CameraCtrl(GameObject _go) : base(_go) { }

    public void SetTargatInfo(Transform _target)
    {
        this.followTarget = _target;
        normalPosDeviation = Singletion<GameManager>.Instance.CameraPos;
        normalAngleDeviation = Singletion<GameManager>.Instance.CameraAngle;
        curPosDeviation = normalPosDeviation;
        curAngleDeviation = normalAngleDeviation;
        gameobject.SetActive(true);
        isFollow = true;
        SetState((int)CameraState.Normal);
    }

    public override void LateUpdate()
    {
        if (followTarget == null)
        {
            return;
        }

        if (posDeviation != curPosDeviation)
        {
            // Each frame covers t times the distance, which is deltaTime times 10. The offset
            // therefore moves at about 10 units per second, so a 20-unit change takes about 2
            // seconds. Lerp clamps t to 1 on the last step.
            float distance = Vector3.Distance(curPosDeviation, posDeviation);
            float amount = distance / 10f;
            float t = 1f;
            if (amount > Mathf.Epsilon)
                t = Time.deltaTime / amount;
            curPosDeviation = Vector3.Lerp(curPosDeviation, posDeviation, t);
        }
     
        targetPos = followTarget.position;

        // followTarget.forward is a unit vector, so the camera sits one unit ahead of the target's
        // facing, plus the offset.
        transform.position = targetPos + followTarget.forward + curPosDeviation;
        transform.LookAt(targetPos);

    }

    /// <summary>
    /// 设置状态
    /// </summary>
    public void SetState(int _state)
    {
        // A value other than Normal or Combo leaves the goal offset unchanged.
        if (_state == (int)CameraState.Normal)
        {
            posDeviation = normalPosDeviation;
        }
        else if (_state == (int)CameraState.Combo)
        {
            posDeviation = comboPosDeviation;
        }
    }
}
