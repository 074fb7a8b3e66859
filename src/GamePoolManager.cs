/*
 * Loads prefabs from Resources and keeps object pools for them. Role, zombie and effect pools are
 * keyed by their static-data ids, and ground tiles, world gold and UI gold each have a single
 * pool. LoadAllPrefabs must run after GameStaticDataManager has filled its role, zombie and effect
 * tables, and before any Create call; until then the Create methods return null. Create takes an
 * instance from the pool and reparents it, and Recover detaches it and hands it back. ClearAll
 * empties every pool and drops all references; it calls ClearPool on the three single pools
 * without null checks, so it expects LoadAllPrefabs to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GamePoolManager
{
    #region Game Role PoolInit
    /// <summary>
    /// Each group of three is passed to BaseObjectPool as its init, realloc and max sizes; the
    /// groups below follow the same pattern with different numbers.
    /// </summary>
    public const int Role_Init_Size = 1;
    public const int Role_Realloc_Size = 1;
    public const int Role_Max_Size = 2;
    #endregion
    #region Game Zombie PoolInit
    public const int Zombie_Init_Size = 5;
    public const int Zombie_Realloc_Size = 5;
    public const int Zombie_Max_Size = 30;
    #endregion
    #region Game Ground PoolInit
    public const int Ground_Init_Size = 9;
    public const int Ground_Realloc_Size = 3;
    public const int Ground_Max_Size = 20;
    #endregion
    #region Game Effect PoolInit
    public const int Effect_Init_Size = 5;
    public const int Effect_Realloc_Size = 5;
    public const int Effect_Max_Size = 50;
    #endregion
    #region Game Gold PoolInit
    public const int Gold_Init_Size = 5;
    public const int Gold_Realloc_Size = 5;
    public const int Gold_Max_Size = 50;
    #endregion
    #region Game UIGold PoolInit
    public const int UIGold_Init_Size = 10;
    public const int UIGold_Realloc_Size = 5;
    public const int UIGold_Max_Size = 50;
    #endregion

    #region GlobalVirables
    /// <summary>
    /// Loaded prefabs are kept alongside their pools, and ClearAll resets them.
    /// </summary>
    public static List<GameObject> rolePreList = new List<GameObject>();
    public static List<GameObject> zombiePreList = new List<GameObject>();
    public static List<GameObject> effectPreList = new List<GameObject>();
    public static GameObject groundPre;
    public static GameObject goldPre;
    public static GameObject uiGoldPre;

    /// <summary>
    /// Keyed by the same ids as the matching GameStaticDataManager tables, so a Create or Recover
    /// call must pass a data id, not a list position.
    /// </summary>
    public static Dictionary<int, BaseObjectPool> rolePoolDic = new Dictionary<int, BaseObjectPool>();
    public static Dictionary<int, BaseObjectPool> zombiePoolDic = new Dictionary<int, BaseObjectPool>();
    public static Dictionary<int, BaseObjectPool> EffectPoolDic = new Dictionary<int, BaseObjectPool>();
    public static BaseObjectPool groundPool;
    public static BaseObjectPool goldPool;
    public static BaseObjectPool uiGoldPool;
    #endregion
    /// <summary>
    /// A single factory so that every pool is built the same way.
    /// </summary>
    public static BaseObjectPool GeneratePool(GameObject _go , int _initSize , int _reallocSize , int _maxSize)
    {
        BaseObjectPool gcp = new BaseObjectPool(_go, _initSize, _reallocSize, _maxSize);
        return gcp;
    }
    /// <summary>
    /// 加载所有预设体
    /// </summary>
    public static void LoadAllPrefabs()
    {
        // Role, zombie and effect pools are built from static-data tables, while ground and the
        // two gold pools use fixed asset names.
        LoadRolePrefabs();
        LoadZombiePrefabs();
        LoadGroundPrefabs();
        LoadEffectPrefabs();

        
        LoadGoldPrefabs();
        LoadUIGoldPrefabs();
    }

    public static void ClearAll()
    {
        rolePreList.Clear();
        zombiePreList.Clear();
        groundPre = null;
        effectPreList.Clear();
        goldPre = null;
        uiGoldPre = null;

        // Each pool is cleared first, then the dictionary is emptied, so no pool stays reachable
        // after ClearAll.
        foreach (int key in rolePoolDic.Keys)
        {
            rolePoolDic[key].ClearPool();
        }
        rolePoolDic.Clear();

        foreach (int key in zombiePoolDic.Keys)
        {
            zombiePoolDic[key].ClearPool();
        }
        zombiePoolDic.Clear();
        
        groundPool.ClearPool();
        groundPool = null;
        
        foreach (int key in EffectPoolDic.Keys)
        {
            EffectPoolDic[key].ClearPool();
        }
        EffectPoolDic.Clear();
        
        goldPool.ClearPool();
        goldPool = null;

        uiGoldPool.ClearPool();
        uiGoldPool = null;
    }

    #region 角色 Role

    /// <summary>
    /// 加载角色对象池
    /// </summary>
    private static void LoadRolePrefabs()
    {
        // Role prefabs live under Prefabs, named by the role's ModelName, e.g. a ModelName of
        // Role01 loads Prefabs/Role01.
        string path_Prefabs = "Prefabs";

        string RoleName = string.Empty;
        GameObject go = null;
        foreach (int key_arr in GameStaticDataManager.roleDataDic.Keys)
        {
            RoleName = GameStaticDataManager.roleDataDic[key_arr].ModelName;
            go = Resources.Load<GameObject>(string.Format("{0}/{1}", path_Prefabs, RoleName));
            rolePreList.Add(go);
            // Dictionary.Add throws ArgumentException on a duplicate key, so calling
            // LoadAllPrefabs twice without ClearAll in between throws on the first role.
            rolePoolDic.Add(key_arr, GeneratePool(go, Role_Init_Size, Role_Realloc_Size, Role_Max_Size));
        }
    }
    public static GameObject CreateRole(int _id, Transform _parent)
    {
        // An unknown id or empty pools give null, so callers must check the result before using
        // it.
        if (rolePoolDic == null || rolePoolDic.Count <= 0 || !rolePoolDic.ContainsKey(_id))
        {
            return null;
        }

        GameObject go = rolePoolDic[_id].CreateObject();
        // SetParent with a single argument keeps the object's world position rather than its local
        // offset.
        go.transform.SetParent(_parent);
        return go;
    }
    public static void RecoverRole(int _id, GameObject _go)
    {
        if (_go == null)
        {
            return;
        }
        // A role whose id has no pool is left untouched: it is neither pooled nor destroyed.
        if (rolePoolDic == null || rolePoolDic.Count <= 0 || !rolePoolDic.ContainsKey(_id))
        {
            return;
        }
        // The object is moved to the scene root before being handed back, undoing the reparenting
        // done in CreateRole.
        _go.transform.SetParent(null);
        rolePoolDic[_id].DestroyObject(_go);
    }
    #endregion

    #region 怪物 Zombie
    /// <summary>
    /// 加载怪物对象池
    /// </summary>
    private static void LoadZombiePrefabs()
    {
        string path_Prefabs = "Prefabs";

        string ZombieName = string.Empty;
        GameObject go = null;
        foreach (int key_arr in GameStaticDataManager.zombieDataDic.Keys)
        {
            // Zombies load from Prefabs by ModelName, the same way as roles, but with the larger
            // zombie pool sizes.
            ZombieName = GameStaticDataManager.zombieDataDic[key_arr].ModelName;
            go = Resources.Load<GameObject>(string.Format("{0}/{1}", path_Prefabs, ZombieName));
            zombiePreList.Add(go);
            zombiePoolDic.Add(key_arr, GeneratePool(go, Zombie_Init_Size, Zombie_Realloc_Size, Zombie_Max_Size));
        }
    }
    public static GameObject CreateZombie(int _id, Transform _parent)
    {
        if (zombiePoolDic == null || zombiePoolDic.Count <= 0 || !zombiePoolDic.ContainsKey(_id))
        {
            return null;
        }

        GameObject go = zombiePoolDic[_id].CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }
    public static void RecoverZombie(int _id, GameObject _go)
    {
        if (_go == null)
        {
            return;
        }
        // As with roles, a zombie whose id has no pool is left alive in the scene.
        if (zombiePoolDic == null || zombiePoolDic.Count <= 0 || !zombiePoolDic.ContainsKey(_id))
        {
            return;
        }
        _go.transform.SetParent(null);
        zombiePoolDic[_id].DestroyObject(_go);
    }
    #endregion

    #region 地图 Ground
    /// <summary>
    /// 加载地图对象池
    /// </summary>
    private static void LoadGroundPrefabs()
    {
        string path_Prefabs = "Prefabs";
        
        // Every ground tile comes from the one fixed prefab Prefabs/Ground01.
        string GroundName = "Ground01";
        groundPre = Resources.Load<GameObject>(string.Format("{0}/{1}", path_Prefabs, GroundName));
        groundPool = GeneratePool(groundPre, Ground_Init_Size, Ground_Realloc_Size, Ground_Max_Size);
    }
    public static GameObject CreateGround(Transform _parent)
    {
        if (groundPool == null)
        {
            return null;
        }

        GameObject go = groundPool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }
    public static void RecoverGround(GameObject _go)
    {
        if (_go == null)
        {
            return;
        }
        if (groundPool == null)
        {
            return;
        }
        _go.transform.SetParent(null);
        groundPool.DestroyObject(_go);
    }
    #endregion

    #region 物效 Effect
    /// <summary>
    /// 加载效果对象池
    /// </summary>
    private static void LoadEffectPrefabs()
    {
        string path_Prefabs = string.Empty;
        string path_Resources = string.Empty;

        GameObject go = null;
        foreach (int key_arr in GameStaticDataManager.effectDataDic.Keys)
        {
            // Unlike roles and zombies, effects take both the folder and the file name from their
            // data, e.g. a Path of Effects and a Resource of Hit load Effects/Hit.
            path_Prefabs = GameStaticDataManager.effectDataDic[key_arr].Path;
            path_Resources = GameStaticDataManager.effectDataDic[key_arr].Resource;
            go = Resources.Load<GameObject>(string.Format("{0}/{1}", path_Prefabs, path_Resources));
            effectPreList.Add(go);
            EffectPoolDic.Add(key_arr, GeneratePool(go, Effect_Init_Size, Effect_Realloc_Size, Effect_Max_Size));
        }
    }
    public static GameObject CreateEffect(int _id, Transform _parent)
    {
        if (EffectPoolDic == null || EffectPoolDic.Count <= 0 || !EffectPoolDic.ContainsKey(_id))
        {
            return null;
        }

        GameObject go = EffectPoolDic[_id].CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }
    public static void RecoverEffect(int _id, GameObject _go)
    {
        if (_go == null)
        {
            return;
        }
        // Unlike the other Recover methods, an effect with no matching pool is destroyed instead
        // of being left in the scene.
        if (EffectPoolDic == null || EffectPoolDic.Count <= 0 || !EffectPoolDic.ContainsKey(_id))
        {
            GameObject.Destroy(_go);
            return;
        }

        _go.transform.SetParent(null);
        EffectPoolDic[_id].DestroyObject(_go);
    }
    #endregion

    #region 金币 Gold
    /// <summary>
    /// 加载金币对象池
    /// </summary>
    private static void LoadGoldPrefabs()
    {
        string path_Prefabs = "Prefabs";

        string GroundName = "Gold";
        // World gold loads Prefabs/Gold.
        goldPre = Resources.Load<GameObject>(string.Format("{0}/{1}", path_Prefabs, GroundName));
        goldPool = GeneratePool(goldPre, Gold_Init_Size, Gold_Realloc_Size, Gold_Max_Size);
    }
    public static GameObject CreateGold(Transform _parent)
    {
        if (goldPool == null)
        {
            return null;
        }

        GameObject go = goldPool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }
    public static void RecoverGold(GameObject _go)
    {
        if (_go == null)
        {
            return;
        }
        if (goldPool == null)
        {
            return;
        }
        _go.transform.SetParent(null);
        goldPool.DestroyObject(_go);
    }
    #endregion

    #region UIGold

    /// <summary>
    /// 加载界面金币对象池
    /// </summary>
    private static void LoadUIGoldPrefabs()
    {
        // UI gold loads Prefabs/UI/Gold, a different asset that shares its name with the world
        // gold prefab.
        string path_Prefabs = "Prefabs/UI";

        string GroundName = "Gold";
        uiGoldPre = Resources.Load<GameObject>(string.Format("{0}/{1}", path_Prefabs, GroundName));
        uiGoldPool = GeneratePool(uiGoldPre, UIGold_Init_Size, UIGold_Realloc_Size, UIGold_Max_Size);
    }
    public static GameObject CreateUIGold(Transform _parent)
    {
        if (uiGoldPool == null)
        {
            return null;
        }

        GameObject go = uiGoldPool.CreateObject();
        go.transform.SetParent(_parent);
        return go;
    }
    public static void RecoverUIGold(GameObject _go)
    {
        if (_go == null)
        {
            return;
        }
        if (uiGoldPool == null)
        {
            return;
        }
        // Detached from its UI parent before being handed back, the same way as the other pooled
        // kinds.
        _go.transform.SetParent(null);
        uiGoldPool.DestroyObject(_go);
    }
    #endregion
}
