/*
 * Builds the spawn table from the Resources text asset Data/CreateZombieData, parsed with LitJson
 * as a JSON array. Each element gives six integer fields plus a Zombie array of integers, and the
 * result is keyed by ID. An empty array yields null instead of an empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class CreateZombieDataLoad
{
    public CreateZombieDataLoad()
    {
    }

    public static Dictionary<int, CreateZombieData> LoadAll()
    {
        Dictionary<int, CreateZombieData> page = new Dictionary<int, CreateZombieData>();
        string jsonstr = string.Empty;
        // A missing asset makes Resources.Load return null, and the following line then throws.
        TextAsset DataText = Resources.Load("Data/CreateZombieData") as TextAsset;
        jsonstr = DataText.text;
        JsonData json = JsonMapper.ToObject(jsonstr);
        if (json.Count > 0)
        {
            JsonData item = null;
            for (int idx = 0; idx < json.Count; idx++)
            {
                CreateZombieData data = new CreateZombieData();
                item = json[idx];
                data.ID = int.Parse(item["ID"].ToString());
                data.Index = int.Parse(item["Index"].ToString());
                data.Min = int.Parse(item["Min"].ToString());
                data.Max = int.Parse(item["Max"].ToString());
                data.Next = int.Parse(item["Next"].ToString());
                data.Num = int.Parse(item["Num"].ToString());
                // A fresh list per row, so rows never share their Zombie entries.
                data.Zombie  = new List<int>();
                // item["Zombie"] must be a JSON array. Its Count sets how many entries are read,
                // and each entry is converted through its string form.
                int List_Zombie_count = item["Zombie"].Count;
                for (int i = 0; i < List_Zombie_count; i++)
                data.Zombie.Add( int.Parse(item["Zombie"][i].ToString()));
                // A repeated ID makes Dictionary.Add throw.
                page.Add(data.ID, data);
            }
        }
        else
            return null;

        return page;
    }
}
