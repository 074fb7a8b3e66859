/*
 * A collectible coin placed at a random offset around the player. Contact with the player's role
 * trigger adds a token, saves it, plays a sound, refreshes the token count and recycles the coin.
 * It is also recycled once it is more than 1000 units from the player horizontally. Recycling goes
 * through GameEntityManager, so the coin leaves the entity list before OnDestroy returns it to the
 * pool.
 */
using UnityEngine;

public class GoldCtrl : CollisionGoCtrl
{
	private Transform player;
	protected Animator animator;

	public GoldCtrl(GameObject _go,Transform _player)
		:base(_go)
	{
		player = _player;

		this.AddTriggerComponent<BoxTriggerComponent> (this, BoxType.Gold, RoleType.None);
		animator = _go.GetComponent<Animator> ();

		Vector3 pos = Vector3.zero;
		// Integer Random.Range excludes its maximum, so both rolls are 0 or 1. Example: axis roll
		// 1, sign roll 0 and a z roll of 30 give the offset (50,0,30). Otherwise the offset is z
		// ±100 with x in -50..49, or x ±50 with z in -50..99.
		int randomXZ = Random.Range(0,2);
		int randomSign = Random.Range (0,2);

		if(randomXZ < 1)
		{
			if(randomSign < 1)
			{
				pos = new Vector3 (Random.Range (-50, 50), 0, 100);
			}
			else
			{
				pos = new Vector3 (Random.Range (-50, 50), 0, -100);
			}

		}
		else
		{
			if(randomSign < 1)
			{
				pos = new Vector3 (50, 0, Random.Range (-50, 100));
			}
			else
			{
				pos = new Vector3 (-50, 0, Random.Range (-50, 100));
			}
		}

		transform.position = player.position + pos;
	}

	public override void Update ()
	{
		Vector3 goldPos = transform.position;
		goldPos.y = 0f;
		Vector3 playerPos = player.position;
		playerPos.y = 0f;
		// Heights are flattened first, so only horizontal distance counts.
		if(Vector3.Distance (goldPos, playerPos) > 1000)
		{
			Recovery ();
		}
	}

	protected override void OnDestroy ()
	{
		RemoveComponent<BoxTriggerComponent>();
		GamePoolManager.RecoverGold(gameobject);
	}

	public override void OnPause ()
	{
		animator.enabled = false;
	}

	public override void OnContinue ()
	{
		animator.enabled = true;
	}

	protected override void TriggerEnter(Collider other)
	{
		BoxTriggerComponent comp = other.gameObject.GetComponent<BoxTriggerComponent>();
		// Only the player's role box collects a coin. Grounds, monsters and other roles pass
		// through.
		if(comp.boxType != BoxType.Role)
			return;

		if(comp.roleType != RoleType.Player)
			return;

		GameData.GameToken++;
		Singleton<GamePlayerPrefsManager>.Instance.SaveData("PlayerToken", GameData.GameToken);
		Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.Gold));
		UIManager.Instance.GetPage<UIGameRun>().SetTokenCount();
		Recovery ();
	}

	private void Recovery()
	{
		Singletion<GameEntityManager>.Instance.RecoveryGold (this);
	}
}
