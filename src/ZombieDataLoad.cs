/*
 * Builds the enemy table by loading the Resources text asset Data/ZombieData, parsing it with
 * LitJson as a JSON array and creating one ZombieData per element keyed by ID. Every element must
 * carry all fifteen keys, because each is read unconditionally. An empty array returns null, not
 * an empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class ZombieDataLoad
{
    public ZombieDataLoad()
    {
    }

    public static Dictionary<int, ZombieData> LoadAll()
    {
        Dictionary<int, ZombieData> page = new Dictionary<int, ZombieData>();
        string jsonstr = string.Empty;
        // Resources.Load gives null when the asset is missing, so the next line would throw.
        TextAsset DataText = Resources.Load("Data/ZombieData") as TextAsset;
        jsonstr = DataText.text;
        JsonData json = JsonMapper.ToObject(jsonstr);
        if (json.Count > 0)
        {
            JsonData item = null;
            for (int idx = 0; idx < json.Count; idx++)
            {
                ZombieData data = new ZombieData();
                item = json[idx];
                data.ID = int.Parse(item["ID"].ToString());
                data.Index = int.Parse(item["Index"].ToString());
                data.Name = item["Name"].ToString();
                data.Life = int.Parse(item["Life"].ToString());
                // Speeds, turn speeds, CreateInterval and Lifetime are read through float.Parse,
                // so they follow the current culture's number format.
                data.SpeedLow = float.Parse(item["SpeedLow"].ToString());
                data.Speed = float.Parse(item["Speed"].ToString());
                data.SpeedHigh = float.Parse(item["SpeedHigh"].ToString());
                data.TurnSpeedLow = float.Parse(item["TurnSpeedLow"].ToString());
                data.TurnSpeed = float.Parse(item["TurnSpeed"].ToString());
                // The JSON key is TurnSpeedHight, matching the field name, so the asset must use
                // that exact spelling.
                data.TurnSpeedHight = float.Parse(item["TurnSpeedHight"].ToString());
                data.Score = int.Parse(item["Score"].ToString());
                data.CreateInterval = float.Parse(item["CreateInterval"].ToString());
                data.ModelName = item["ModelName"].ToString();
                data.EnemyType = int.Parse(item["EnemyType"].ToString());
                data.Lifetime = float.Parse(item["Lifetime"].ToString());
                // A repeated ID makes Dictionary.Add throw and aborts the load.
                page.Add(data.ID, data);
            }
        }
        else
            return null;

        return page;
    }
}
