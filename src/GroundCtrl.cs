/*
 * A ground tile spaced 3000 units from its neighbours. When the player's role trigger enters a
 * tile, the tile becomes GameEntityManager's current ground. The manager then rebuilds a 3x3 grid
 * centred on it, creating missing tiles and destroying those outside. OnDestroy removes the
 * trigger and returns the object to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroundCtrl : CollisionGoCtrl
{
    private readonly Vector3 LeftForward = new Vector3(-3000, 0, 3000);
    private readonly Vector3 Forward = new Vector3(0, 0, 3000);
    private readonly Vector3 RightForward = new Vector3(3000, 0, 3000);
    private readonly Vector3 Left = new Vector3(-3000, 0, 0);
    private readonly Vector3 Right = new Vector3(3000, 0, 0);
    private readonly Vector3 LeftBack = new Vector3(-3000, 0, -3000);
    private readonly Vector3 Back = new Vector3(0, 0, -3000);
    private readonly Vector3 RightBack = new Vector3(3000, 0, -3000);
    private float groundInterval = 3000;

    public GroundCtrl(GameObject _go,Vector3 _pos)
        : base(_go)
    {
		// Pooled objects may come back inactive, so the tile is switched on before use.
		gameobject.SetActive (true);
        this.AddTriggerComponent<BoxTriggerComponent>(this, BoxType.Ground, RoleType.None);
        transform.position = _pos;
    }

    protected override void TriggerEnter(Collider other)
    {
		BoxTriggerComponent comp = other.gameObject.GetComponent<BoxTriggerComponent>();
		if(comp.boxType != BoxType.Role)
			return;

		if(comp.roleType != RoleType.Player)
			return;

        Singletion<GameEntityManager>.Instance.GroundCtrl = this;

        // The list includes the tile's own position, so the entered tile is kept while its eight
        // neighbours are created or reused.
        Singletion<GameEntityManager>.Instance.CreateAroundGroundCtrl(
			new List<Vector3> {transform.position + LeftForward,transform.position + Forward,transform.position + RightForward,transform.position + Left,transform.position,
							transform.position + Right,transform.position + LeftBack, transform.position + Back, transform.position + RightBack });
    }

    protected override void OnDestroy()
    {
        this.RemoveComponent<BoxTriggerComponent>();
        GamePoolManager.RecoverGround(gameobject);
    }


}
