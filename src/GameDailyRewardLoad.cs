/*
 * Builds the daily reward table by loading the Resources text asset Data/GameDailyReward, parsing
 * it with LitJson as a JSON array and creating one GameDailyReward per element keyed by ID.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class GameDailyRewardLoad
{
    public GameDailyRewardLoad()
    {
    }

    public static Dictionary<int, GameDailyReward> LoadAll()
    {
        Dictionary<int, GameDailyReward> page = new Dictionary<int, GameDailyReward>();
        string jsonstr = string.Empty;
        // A missing asset leaves DataText null and the next line throws.
        TextAsset DataText = Resources.Load("Data/GameDailyReward") as TextAsset;
        jsonstr = DataText.text;
        JsonData json = JsonMapper.ToObject(jsonstr);
        // An empty array gives null rather than an empty dictionary.
        if (json.Count > 0)
        {
            JsonData item = null;
            for (int idx = 0; idx < json.Count; idx++)
            {
                GameDailyReward data = new GameDailyReward();
                item = json[idx];
                data.ID = int.Parse(item["ID"].ToString());
                data.Index = int.Parse(item["Index"].ToString());
                data.Name = item["Name"].ToString();
                data.Days = int.Parse(item["Days"].ToString());
                data.GetGoldCoins = int.Parse(item["GetGoldCoins"].ToString());
                // Dictionary.Add throws if two rows share an ID.
                page.Add(data.ID, data);
            }
        }
        else
            return null;

        return page;
    }
}
