/*
 * Base for the player and monster controllers: it holds the role type, the move and turn speeds
 * and the Animator, and pauses or resumes by switching the Animator off and on.
 */
using UnityEngine;

public class RoleCtrl : CollisionGoCtrl
{
    public RoleType roleType;
    public float moveSpeed;
    protected float turnSpeed;
    protected Animator animator;

    protected Vector3 turnDeviation = Vector3.zero;
    protected Vector3 posDeviation = Vector3.zero;

    public RoleCtrl(GameObject _go) : base(_go)
    {
        animator = _go.GetComponent<Animator>();
    }

    public override void OnPause()
    {
        animator.enabled = false;
    }

    public override void OnContinue()
    {
        animator.enabled = true;
    }
}
