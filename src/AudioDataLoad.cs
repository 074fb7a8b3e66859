/*
 * Builds the audio table by loading the Resources text asset Data/AudioData, parsing it with
 * LitJson as a JSON array and turning each element into an AudioData keyed by its ID.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class AudioDataLoad
{
    public AudioDataLoad()
    {
    }

    public static Dictionary<int, AudioData> LoadAll()
    {
        Dictionary<int, AudioData> page = new Dictionary<int, AudioData>();
        string jsonstr = string.Empty;
        // Resources.Load gives null for a missing asset, so the next line would then throw.
        TextAsset DataText = Resources.Load("Data/AudioData") as TextAsset;
        jsonstr = DataText.text;
        JsonData json = JsonMapper.ToObject(jsonstr);
        // An empty array returns null rather than an empty dictionary, so callers must check for
        // null.
        if (json.Count > 0)
        {
            JsonData item = null;
            for (int idx = 0; idx < json.Count; idx++)
            {
                AudioData data = new AudioData();
                item = json[idx];
                data.ID = int.Parse(item["ID"].ToString());
                data.Index = int.Parse(item["Index"].ToString());
                data.Name = item["Name"].ToString();
                data.Path = item["Path"].ToString();
                data.Resource = item["Resource"].ToString();
                // Dictionary.Add throws on a repeated ID, so IDs in the asset must be unique.
                page.Add(data.ID, data);
            }
        }
        else
            return null;

        return page;
    }
}
