/*
 * Owns every live controller in one list and drives their Update, FixedUpdate and LateUpdate each
 * frame unless the game is paused, then drives the camera. Grounds, the player, monsters, effects
 * and gold are built from pooled objects through GamePoolManager, and the matching Recovery
 * methods take them out of the list before destroying them. Ground tiles are keyed by position so
 * the grid around the player can be rebuilt. The camera controller is made on first use.
 */
using System.Collections.Generic;
using UnityEngine;


public class GameEntityManager : Singletion<GameEntityManager>
{
    public GroundCtrl GroundCtrl;
    public PlayerCtrl playerCtrl;
	private CameraCtrl cameraCtrl;

	public CameraCtrl CameraCtrl
	{
		get
		{
			// Lazy creation. The camera controller is only built when first read, which InitScene
			// does.
			if(cameraCtrl == null)
			{
				CreateCameraCtrl ();
			}

			return cameraCtrl;
		}
	}


    /***
     * 地面字典
     * */
    public Dictionary<Vector3, GroundCtrl> GroundDic = new Dictionary<Vector3, GroundCtrl>();

    /***
     * 实体集合
     * */
    private List<BaseCtrl> entitys = new List<BaseCtrl>();

    /***
     * 怪物集合
     * */
    public List<MonsterCtrl> monsters = new List<MonsterCtrl>();

    public GameEntityManager()
    {
    }

    public void InitScene()
    {
        // The origin tile must exist before the player touches it, since tile triggers grow the
        // rest of the grid.
        this.GroundCtrl = CreateGroundCtrl(Vector3.zero);
        CreatePlayerCtrl();
		CameraCtrl.SetTargatInfo(playerCtrl.transform);
    }

    /***
     * 创建地面
     * */
    public void CreateAroundGroundCtrl(List<Vector3> _poss)
    {
        GroundCtrl lastGroundCtrl = null;

        // Works on a copy of the keys. Each wanted position already present is struck from the
        // copy, so whatever remains afterwards lies outside the new grid. Example: moving from the
        // tile at the origin to (0,0,3000), six of the nine positions already exist, three are
        // created and the three back-row tiles are destroyed.
        List<Vector3> groundKeys = new List<Vector3>();
        groundKeys.AddRange(GroundDic.Keys);
        for (int i = 0; i < _poss.Count; i++)
        {
            if (groundKeys.Contains(_poss[i]))
            {
                groundKeys.Remove(_poss[i]);
            }
            else
            {
                lastGroundCtrl = CreateGroundCtrl(_poss[i]);
            }
        }
        for (int i = 0; i < groundKeys.Count; i++)
        {
            entitys.Remove(GroundDic[groundKeys[i]]);
			GroundDic[groundKeys[i]].Destroy();
            GroundDic.Remove(groundKeys[i]);
        }
    }

    public GroundCtrl CreateGroundCtrl(Vector3 _pos)
    {
        GroundCtrl groundCtrl = new GroundCtrl(GamePoolManager.CreateGround(null), _pos);
        // The position must not already be a key, because Dictionary.Add throws on a duplicate.
        GroundDic.Add(_pos, groundCtrl);
        entitys.Add(groundCtrl);
        return groundCtrl;
    }

	public void CreatePlayerCtrl()
	{
		// Only one player is made. ClearEntity nulls this field so a new one can be built.
		if(playerCtrl != null)
		{
			return;
		}
        RoleData data = GameStaticDataManager.GetRoleDataBaseIndex(GameData.RoleIndex);
		playerCtrl = new PlayerCtrl (GamePoolManager.CreateRole(data.ID,null), data);
		entitys.Add (playerCtrl);
	}

	private void CreateCameraCtrl()
	{
		cameraCtrl = new CameraCtrl (Camera.main.gameObject);
	}

	public void CreateMonster(int _num,List<int> _indexs)
	{
		for(int i = 0;i < _num;i++)
		{
            // The index is drawn from the list with the integer Random.Range, whose upper bound is
            // exclusive. The list must be non-empty whenever _num is above zero, and playerCtrl
            // must exist.
            int newIndex = _indexs[Random.Range(0, _indexs.Count)];
			var monster = CreateMonster (newIndex);

			monster.SetMonsterInfo (playerCtrl.transform);
		}
	}

	public MonsterCtrl CreateMonster(int _id)
	{
		ZombieData data = GameStaticDataManager.GetZombieDataBaseIndex(_id);

		MonsterCtrl ctrl = null;
		// Throw maps to FightMonsterCtrl. Primary, Intermediate and any unlisted type fall back to
		// the plain MonsterCtrl.
		switch((ZombieType)(data.EnemyType))
		{
            case ZombieType.Fly:
                ctrl = new FlyMonsterCtrl(GamePoolManager.CreateZombie(_id, null), data);
                break;
		case ZombieType.Throw:
			ctrl = new FightMonsterCtrl (GamePoolManager.CreateZombie (_id, null), data);
			break;
		case ZombieType.Long:
			ctrl = new LongMonsterCtrl (GamePoolManager.CreateZombie (_id, null), data);
			break;
		case ZombieType.Primary:
		case ZombieType.Intermediate:
		default:
			ctrl = new MonsterCtrl(GamePoolManager.CreateZombie(_id, null), data);
			break;
		}


        // Monsters sit in both lists, so RecoveryMonster removes them from both.
        monsters.Add(ctrl);
        entitys.Add(ctrl);
        return ctrl;

	}

	public void RecoveryMonster(MonsterCtrl _ctrl)
	{
		entitys.Remove (_ctrl);
		monsters.Remove (_ctrl);
		_ctrl.Destroy ();
	}

    /***
     * 创建特效
     * */
    public EffectCtrl CreateEffect(int _id ,Vector3 _pos)
    {
        EffectCtrl ctrl = new EffectCtrl(_id,_pos, GamePoolManager.CreateEffect(_id, null));
        entitys.Add(ctrl);
        return ctrl;
    }

    public void RecoveryEffect(EffectCtrl _ctrl)
    {
        entitys.Remove(_ctrl);
        _ctrl.Destroy();
    }

	public GoldCtrl CreateGold()
	{
		GoldCtrl ctrl = new GoldCtrl(GamePoolManager.CreateGold(null),playerCtrl.gameobject.transform);
		entitys.Add (ctrl);

		return ctrl;
	}

	public void RecoveryGold(GoldCtrl _ctrl)
	{
		entitys.Remove (_ctrl);
		_ctrl.Destroy ();
	}

    public void Update()
    {
        if(Singletion<GameManager>.Instance.isPause)
        {
            return;
        }
        // Count is read on every pass, so an entity added during the loop is updated in the same
        // frame.
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].Update();
        }
        if (cameraCtrl != null)
        {
            cameraCtrl.Update();
        }
    }

    public void FixedUpdate()
    {
        if(Singletion<GameManager>.Instance.isPause)
        {
            return;
        }
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].FixedUpdate();
        }

        if (cameraCtrl != null)
        {
            cameraCtrl.FixedUpdate();
        }
    }

    public void LateUpdate()
    {
        if(Singletion<GameManager>.Instance.isPause)
        {
            return;
        }
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].LateUpdate();
        }
        if (cameraCtrl != null)
        {
            cameraCtrl.LateUpdate();
        }
    }

    public void ClearEntity()
    {
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].Destroy();
        }
        // Every entity is destroyed before the collections are emptied. The camera controller is
        // kept.
        entitys.Clear();
        monsters.Clear();
        GroundDic.Clear();
        playerCtrl = null;
    }

    public void AllPause()
    {
        playerCtrl.OnPause();
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].OnPause();
        }
    }

    public void AllContinue()
    {
        playerCtrl.OnContinue();
        for (int i = 0; i < entitys.Count; i++)
        {
            entitys[i].OnContinue();
        }
    }

}
