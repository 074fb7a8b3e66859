/*
 * Builds the effect table by loading the Resources text asset Data/EffectData, parsing it with
 * LitJson as a JSON array and creating one EffectData per element keyed by its ID.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class EffectDataLoad
{
    public EffectDataLoad()
    {
    }

    public static Dictionary<int, EffectData> LoadAll()
    {
        Dictionary<int, EffectData> page = new Dictionary<int, EffectData>();
        string jsonstr = string.Empty;
        // Resources.Load gives null for a missing asset, which makes the next line throw.
        TextAsset DataText = Resources.Load("Data/EffectData") as TextAsset;
        jsonstr = DataText.text;
        JsonData json = JsonMapper.ToObject(jsonstr);
        // An empty array yields null, not an empty dictionary.
        if (json.Count > 0)
        {
            JsonData item = null;
            for (int idx = 0; idx < json.Count; idx++)
            {
                EffectData data = new EffectData();
                item = json[idx];
                data.ID = int.Parse(item["ID"].ToString());
                data.Index = int.Parse(item["Index"].ToString());
                data.Name = item["Name"].ToString();
                data.Path = item["Path"].ToString();
                data.Resource = item["Resource"].ToString();
                // Repeated IDs make Dictionary.Add throw.
                page.Add(data.ID, data);
            }
        }
        else
            return null;

        return page;
    }
}
