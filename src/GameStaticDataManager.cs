/*
 * Loads every data table into static fields and answers lookups over them. LoadData must run
 * before any getter, since every dictionary is null until then. Only GetRoleDataBaseID looks up by
 * dictionary key; every other getter scans the values and returns the first match, or null when
 * none matches.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's data tables, loaded once from Resources/Data, and the lookups into them.
/// </summary>
public static class GameStaticDataManager
{
    public static GameStaticData staticData;
    public static Dictionary<int, RoleData> roleDataDic;
    public static Dictionary<int, ZombieData> zombieDataDic;
    public static Dictionary<int, EffectData> effectDataDic;
    public static Dictionary<int, GameShopData> shopDataDic;
    public static Dictionary<int, GameDailyReward> dailyRewardDataDic;
    private static Dictionary<int, CreateZombieData> createZombieDataDic;
    private static Dictionary<int, AudioData> audioDataDic;

    public static void LoadData()
    {
        // Only the first entry of this table is used, and First throws when the table is empty.
        staticData = GameStaticDataLoad.LoadAll().Values.First();
        roleDataDic = RoleDataLoad.LoadAll();
        zombieDataDic = ZombieDataLoad.LoadAll();
        effectDataDic = EffectDataLoad.LoadAll();
        shopDataDic = GameShopDataLoad.LoadAll();
        dailyRewardDataDic = GameDailyRewardLoad.LoadAll();
        createZombieDataDic = CreateZombieDataLoad.LoadAll();
        audioDataDic = AudioDataLoad.LoadAll();
    }

    public static RoleData GetRoleDataBaseIndex(int _index)
    {
        // Matches the entry's Index field, not its dictionary key, so the two lookups can disagree
        // for the same number.
        return roleDataDic.Values.FirstOrDefault(r => r.Index == _index);
    }

    public static RoleData GetRoleDataBaseID(int _id)
    {
        RoleData data;
        // A missing key leaves data null instead of throwing.
        roleDataDic.TryGetValue(_id, out data);
        return data;
    }

    public static ZombieData GetZombieDataBaseIndex(int _index)
    {
        return zombieDataDic.Values.FirstOrDefault(z => z.Index == _index);
    }

    /// <summary>
    /// The Index of every zombie of that EnemyType.
    /// </summary>
    public static List<int> GetZombieIndexsBaseType(int _type)
    {
        // A type with no zombie gives an empty list, not null.
        return zombieDataDic.Values.Where(z => z.EnemyType == _type).Select(z => z.Index).ToList();
    }

    public static CreateZombieData GetCreateZombieDataBaseIndex(int _index)
    {
        return createZombieDataDic.Values.FirstOrDefault(c => c.Index == _index);
    }

    /// <summary>
    /// The stage whose Min..Max holds the score.
    /// </summary>
    public static CreateZombieData GetCreateZombieDataBaseMinScore(int _score)
    {
        // Both ends count: with stages 0..99 and 100..199, a score of 100 picks the second; a
        // score in no range gives null, and overlapping ranges give the first stage found.
        return createZombieDataDic.Values.FirstOrDefault(c => c.Min <= _score && _score <= c.Max);
    }

    public static GameShopData GetShopDataBaseGoodsIndex(string _goodsId)
    {
        return shopDataDic.Values.FirstOrDefault(s => s.GoodsId == _goodsId);
    }

    public static GameDailyReward GetDailyRewardBaseDays(int _days)
    {
        return dailyRewardDataDic.Values.FirstOrDefault(d => d.Days == _days);
    }

    public static AudioData GetAudioDataBaseIndex(int _index)
    {
        return audioDataDic.Values.FirstOrDefault(a => a.Index == _index);
    }
}
