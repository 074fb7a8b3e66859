/*
 * A monster that carries a thrower at its mark point child. SetMonsterInfo spawns a
 * FightMonsterCtrl there, linked back to this monster. DeathAni notifies that thrower. CreateFight
 * regrows the mark point over three seconds with DOTween and then spawns a new thrower.
 */
using UnityEngine;
using DG.Tweening;

public class LongMonsterCtrl : MonsterCtrl
{
	private MarkPoint mp;
	private FightMonsterCtrl fmc;
	public LongMonsterCtrl(GameObject _go,ZombieData _data)
		:base(_go,_data)
	{
		// Passing true also searches inactive children, so the mark point is found even while
		// hidden.
		mp = transform.GetComponentInChildren<MarkPoint> (true);
		SetEffect ();
	}

	public override void SetMonsterInfo (Transform _target)
	{
		base.SetMonsterInfo (_target);

		// Spawns a thrower monster at the mark point; it relies on the thrower type having at least
		// one id and the created monster being a FightMonsterCtrl.
		fmc = Singletion<GameEntityManager>.Instance.CreateMonster (GameStaticDataManager.GetZombieIndexsBaseType((int)ZombieType.Throw)[0]) as FightMonsterCtrl;
		fmc.SetMonsterInfo (Singletion<GameEntityManager>.Instance.playerCtrl.transform,mp.transform.position,this);
		mp.gameObject.SetActive (false);
		fmc.gameobject.GetComponentInChildren<Animator> ().enabled = true;
	}

	protected override void DeathAni ()
	{
		if(fmc != null)
		{
			fmc.ParentDeath ();
		}
		mp.transform.GetComponentInChildren<Animator> ().enabled = false;
		base.DeathAni ();
	}

	public void CreateFight()
	{
		if(isDeath)
			return;
		
		// Clearing the link first means a death during the regrowth does not notify the previous
		// thrower.
		fmc = null;
		mp.transform.localScale = Vector3.zero;
		var script = mp.transform.DOScale (Vector3.one, 3);
		mp.gameObject.SetActive (true);
		script.onComplete = ()=>
		{
			// Rechecked because the monster may die during the three-second scale-up.
			if(isDeath)
				return;
			fmc = Singletion<GameEntityManager>.Instance.CreateMonster (GameStaticDataManager.GetZombieIndexsBaseType((int)ZombieType.Throw)[0]) as FightMonsterCtrl;
			fmc.SetMonsterInfo (Singletion<GameEntityManager>.Instance.playerCtrl.transform,mp.transform.position,this);
			mp.gameObject.SetActive (false);
		};
	}
}
