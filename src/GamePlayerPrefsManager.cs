/*
 * Keeps all saved player data in one LitJson document, stored as a single JSON string under one
 * PlayerPrefs key. Init fills in defaults, then merges any stored document over them key by key
 * and writes the result back. This way keys missing from an older save get their defaults while
 * stored values win. Every setter changes the in-memory document and rewrites the whole string at
 * once. Getters read only the in-memory document and return 0, an empty string or null for keys
 * never set. Init must run before any other call, because jsonData is only created there.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class GamePlayerPrefsManager : Singleton<GamePlayerPrefsManager>
{
    #region GlobalVirables
    /// <summary>
    /// SaveDataKey is the only PlayerPrefs key; the other constants are member names inside the
    /// JSON document, and SignInTime and SignInCount sit nested inside the SignInData object.
    /// </summary>
    public const string SaveDataKey = "SaveData";//存储数据的key
    public const string FirstLogin = "FirstLogin";//是否第一次登陆
    public const string PlayerCode = "PlayerCode";//玩家的唯一码
    public const string PlayerScore = "PlayerScore";//玩家的积分
    public const string PlayerToken = "PlayerToken";//玩家的金币
    public const string PlayerRole = "PlayerRole";//玩家的角色
    public const string OperationModel = "OperationModel";//操作模式
    public const string SoundOpen = "SoundOpen";//音效开关
    public const string MusicOpen = "MusicOpen";//音乐开关
    public const string ShockOpen = "ShockOpen";//震动开关
    public const string PlayerRoles = "PlayerRoles";//玩家拥有角色
    public const string ShopData = "ShopData";//商店数据
    public const string SignInData = "SignInData";//签到数据
    public const string SignInTime = "SignInTime";//存储签到时间数据
    public const string SignInCount = "SignInCount";//存储签到次数
    public const string SingleSignInCount = "SingleSignInCount";//存储单独签到次数
    public const string TokenReward = "TokenReward";//金币奖励提示
    public const string NotAds = "NotAds";//是否移除广告


    /// <summary>
    /// The in-memory save document; null until Init runs, so every other method depends on Init
    /// having been called.
    /// </summary>
    private JsonData jsonData;
    #endregion


    public void Init()
    {
        jsonData = new JsonData();

        // Defaults for a fresh install; PlayerRoles starts out owning role 1, which matches the
        // default PlayerRole.
        jsonData[FirstLogin] = 1;
        jsonData[PlayerCode] = string.Empty;
        jsonData[PlayerScore] = 0;
        jsonData[PlayerToken] = 0;
        jsonData[PlayerRole] = 1;
        // Calling Add on a fresh JsonData makes it a JSON array, so PlayerRoles is stored as a
        // list of role ids.
        jsonData[PlayerRoles] = new JsonData();
        jsonData[PlayerRoles].Add(1);
        jsonData[OperationModel] = 2;
        jsonData[SoundOpen] = 1;
        jsonData[MusicOpen] = 1;
        jsonData[ShockOpen] = 1;

        // Must come after the defaults so that stored values overwrite them, not the other way
        // round.
        GetJsonData();
        
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    private void GetJsonData()
    {
        // First run: nothing is stored yet, so the defaults are written out as the initial save.
        if (!PlayerPrefs.HasKey(SaveDataKey))
        {
            SaveData();
            return;
        }
        
        string str = PlayerPrefs.GetString(SaveDataKey);
        JsonData doc = JsonMapper.ToObject(str);
        // Merges top-level keys only: a stored key replaces its default wholesale, e.g. a stored
        // PlayerRoles of [1,3] replaces the default [1], while keys absent from the save keep
        // their defaults.
        foreach (string key in doc.Keys)
        {
            jsonData[key] = doc[key];
        }
        // Rewrites the save so it now also contains any default keys it lacked.
        SaveData();
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    private void SaveData()
    {
        string docStr = string.Empty;
        docStr = jsonData.ToJson();
        // The whole document is re-serialized and stored under the single key on every change,
        // however small.
        PlayerPrefs.SetString(SaveDataKey, docStr);
    }
    /// <summary>
    /// 判断是否存在存储的key
    /// </summary>
    /// <param name="_key"></param>
    /// <returns></returns>
    private bool Detection(string _key)
    {
        // Checks top-level keys only, so nested keys such as a goods id inside ShopData need their
        // own lookup.
        if (jsonData.Keys.Contains(_key))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 存储数据
    /// </summary>
    public void SaveData(string _key , int _value)
    {
        // Replaces whatever value or type the key held before, and the change is saved
        // immediately.
        jsonData[_key] = _value;
        SaveData();
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    public void SaveData(string _key , float _value)
    {
        jsonData[_key] = _value;
        SaveData();
    }
    /// <summary>
    /// 存储数据
    /// </summary>
    public void SaveData(string _key , string _value)
    {
        jsonData[_key] = _value;
        SaveData();
    }
    /// <summary>
    /// 存储己方信息
    /// </summary>
    /// <param name="_indexs"></param>
    public void SaveRolesData(List<int> _indexs)
    {
        // Rebuilds the array from scratch rather than appending, so callers must pass the full set
        // of owned roles.
        jsonData[PlayerRoles] = new JsonData();
        for (int i = 0; i < _indexs.Count; i++)
        {
            jsonData[PlayerRoles].Add(_indexs[i]);
        }
        SaveData();
    }
    /// <summary>
    /// 存储商店数据
    /// </summary>
    /// <param name="_goodsid"></param>
    public void SaveShopData(string _goodsid)
    {
        // ShopData is created the first time anything is bought; it maps goods id strings to
        // purchase counts.
        if (!Detection(ShopData))
        {
            jsonData[ShopData] = new JsonData();
        }
        if (!jsonData[ShopData].Keys.Contains(_goodsid))
        {
            jsonData[ShopData][_goodsid] = 1;
        }
        else
        {
            // Increments the existing count, e.g. a goods id bought a second time goes from 1 to
            // 2.
            int num = int.Parse(jsonData[ShopData][_goodsid].ToString());
            jsonData[ShopData][_goodsid] = num + 1;
        }
        SaveData();
    }
    /// <summary>
    ///  存储每日签到数据
    /// </summary>
    public void SaveSignInData(string _signinTime , int _ncount)
    {
         if (!Detection(SignInData))
        {
            jsonData[SignInData] = new JsonData();
        }
        // Time and count are always overwritten together, so the last sign-in time and the running
        // count stay in step.
        jsonData[SignInData][SignInTime] = _signinTime;
        jsonData[SignInData][SignInCount] = _ncount;
        SaveData();
    }

    /// <summary>
    ///  存储单独签到数据
    /// </summary>
    public void SaveSingleSignInData(string _index , int _ncount)
    {
        if (!Detection(SingleSignInCount))
        {
            jsonData[SingleSignInCount] = new JsonData();
        }
        // Counts are stored as strings here, unlike ShopData; GetSingleSignInData parses them back
        // with int.Parse.
        jsonData[SingleSignInCount][_index] = _ncount.ToString();
        SaveData();
    }


    /// <summary>
    /// A missing key yields 0; an existing value is turned into text and parsed, so a stored
    /// non-numeric value throws FormatException.
    /// </summary>
    public int GetIntData(string _key)
    {
        if (!Detection(_key))
        {
            return 0;
        }
        return int.Parse(jsonData[_key].ToString());
    }
    public float GetFloatData (string _key)
    {
        if (!Detection(_key))
        {
            return 0;
        }
        return float.Parse(jsonData[_key].ToString());
    }
    public string GetStringData(string _key)
    {
        if (!Detection(_key))
        {
            return string.Empty;
        }
        return jsonData[_key].ToString();
    }
    /// <summary>
    /// 获取角色信息
    /// </summary>
    public List<int> GetRolesData()
    {
        List<int> list = new List<int>();
        // Reads PlayerRoles without a Detection check, relying on Init to have created it.
        for (int i = 0; i < jsonData[PlayerRoles].Count; i++)
        {
            list.Add(int.Parse(jsonData[PlayerRoles][i].ToString()));
        }
        return list;
    }
    /// <summary>
    /// 获取某个数据
    /// </summary>
    /// <returns></returns>
    public JsonData GetData(string _key)
    {
        // Returns null rather than an empty node for a missing key, so callers must check for
        // null.
        if (!Detection(_key))
        {
            return null;
        }
        return jsonData[_key];
    }
    /// <summary>
    /// 获取某个商品数据 -- 返回购买次数
    /// </summary>
    /// <param name="_goodsid"></param>
    /// <returns></returns>
    public int GetShopGoodsData(string _goodsid)
    {
        // Two-level lookup: having no ShopData at all and having no entry for this id both mean
        // zero purchases.
        if (!Detection(ShopData))
        {
            return 0;
        }
        if (!jsonData[ShopData].Keys.Contains(_goodsid))
        {
            return 0;
        }
        return int.Parse(jsonData[ShopData][_goodsid].ToString());
    }
    /// <summary>
    /// 获取每日签到数据
    /// </summary>
    /// <param name="_signinTime"></param>
    /// <param name="_ncount"></param>
    public void GetSignInData(out string _signinTime , out int _ncount)
    {
        // The outputs are set first, so an empty time and a count of 0 come back when no sign-in
        // was ever saved; callers test for the empty string to detect that case.
        _signinTime = string.Empty;
        _ncount = 0;
        if (!Detection(SignInData))
        {
            
            return ;
        }
        _signinTime = jsonData[SignInData][SignInTime].ToString() ;
        _ncount = int.Parse(jsonData[SignInData][SignInCount].ToString());
    }
    /// <summary>
    /// 获取单独签到数据
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public int GetSingleSignInData(string _index)
    {
        // Both a missing table and a missing index mean no sign-ins yet, and both return 0.
        if (!Detection(SingleSignInCount))
        {
            return 0;
        }
        if (!jsonData[SingleSignInCount].Keys.Contains(_index))
        {
            return 0;
        }
        return int.Parse(jsonData[SingleSignInCount][_index].ToString());
    }
}
