/*
 * Builds the static settings table from the Resources text asset Data/GameStaticData, parsed with
 * LitJson as a JSON array. Each element becomes a GameStaticData keyed by its ID. Every element
 * must supply all 32 keys, because each field is read unconditionally and converted through its
 * string form. An empty array returns null rather than an empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class GameStaticDataLoad
{
    public GameStaticDataLoad()
    {
    }

    public static Dictionary<int, GameStaticData> LoadAll()
    {
        Dictionary<int, GameStaticData> page = new Dictionary<int, GameStaticData>();
        string jsonstr = string.Empty;
        // Resources.Load gives null for a missing asset, and the next line then throws.
        TextAsset DataText = Resources.Load("Data/GameStaticData") as TextAsset;
        jsonstr = DataText.text;
        JsonData json = JsonMapper.ToObject(jsonstr);
        if (json.Count > 0)
        {
            JsonData item = null;
            // Every row is parsed and stored, so callers choose the row they need by ID.
            for (int idx = 0; idx < json.Count; idx++)
            {
                GameStaticData data = new GameStaticData();
                item = json[idx];
                // A missing key makes the LitJson indexer throw, which stops the whole load rather
                // than skipping the row.
                data.ID = int.Parse(item["ID"].ToString());
                data.Index = int.Parse(item["Index"].ToString());
                // float.Parse uses the current culture's number format. Fields declared float in
                // GameStaticData are parsed as float, and the others with int.Parse, so an integer
                // field holding a fraction fails.
                data.Resurrection_WaitingTime = float.Parse(item["Resurrection_WaitingTime"].ToString());
                data.Money_NumMin = int.Parse(item["Money_NumMin"].ToString());
                data.Money_NumMax = int.Parse(item["Money_NumMax"].ToString());
                data.Money_FirstWatch = int.Parse(item["Money_FirstWatch"].ToString());
                data.Money_GameEndWatchMin = int.Parse(item["Money_GameEndWatchMin"].ToString());
                data.Money_GameEndWatchMax = int.Parse(item["Money_GameEndWatchMax"].ToString());
                data.Zombie_BornSelectTimeMin = float.Parse(item["Zombie_BornSelectTimeMin"].ToString());
                data.Zombie_BornSelectTimeMax = float.Parse(item["Zombie_BornSelectTimeMax"].ToString());
                data.Zombie_AccStartDistance = float.Parse(item["Zombie_AccStartDistance"].ToString());
                data.Zombie_AccEndDistance = float.Parse(item["Zombie_AccEndDistance"].ToString());
                data.StartRole = int.Parse(item["StartRole"].ToString());
                data.SecondScore = int.Parse(item["SecondScore"].ToString());
                // The six camera values are read one component at a time, to match the separate X,
                // Y and Z fields.
                data.CameraPositionX = float.Parse(item["CameraPositionX"].ToString());
                data.CameraPositionY = float.Parse(item["CameraPositionY"].ToString());
                data.CameraPositionZ = float.Parse(item["CameraPositionZ"].ToString());
                data.CameraRotationX = float.Parse(item["CameraRotationX"].ToString());
                data.CameraRotationY = float.Parse(item["CameraRotationY"].ToString());
                data.CameraRotationZ = float.Parse(item["CameraRotationZ"].ToString());
                data.Zombie_DecEndDistance = float.Parse(item["Zombie_DecEndDistance"].ToString());
                data.Zombie_TurnTime = float.Parse(item["Zombie_TurnTime"].ToString());
                data.Player_PanicRange = float.Parse(item["Player_PanicRange"].ToString());
                data.Player_AccEnergyMax = float.Parse(item["Player_AccEnergyMax"].ToString());
                data.Player_AccGetEnergy = float.Parse(item["Player_AccGetEnergy"].ToString());
                data.Player_AccLoseEnergy = float.Parse(item["Player_AccLoseEnergy"].ToString());
                data.Gold_OutputTimeMin = float.Parse(item["Gold_OutputTimeMin"].ToString());
                data.Gold_OutputTimeMax = float.Parse(item["Gold_OutputTimeMax"].ToString());
                data.Gold_OutputNumMin = int.Parse(item["Gold_OutputNumMin"].ToString());
                data.Gold_OutputNumMax = int.Parse(item["Gold_OutputNumMax"].ToString());
                data.Revive_Count = int.Parse(item["Revive_Count"].ToString());
                data.AdsReward = int.Parse(item["AdsReward"].ToString());
                // Dictionary.Add throws on a repeated ID, so each settings row needs its own ID.
                page.Add(data.ID, data);
            }
        }
        else
            return null;

        return page;
    }
}
