/*
 * Builds the role table by loading the Resources text asset Data/RoleData, parsing it with LitJson
 * as a JSON array and creating one RoleData per element keyed by ID. An empty array yields null
 * instead of an empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class RoleDataLoad
{
    public RoleDataLoad()
    {
    }

    public static Dictionary<int, RoleData> LoadAll()
    {
        Dictionary<int, RoleData> page = new Dictionary<int, RoleData>();
        string jsonstr = string.Empty;
        // A missing asset leaves DataText null, and the next line then throws.
        TextAsset DataText = Resources.Load("Data/RoleData") as TextAsset;
        jsonstr = DataText.text;
        JsonData json = JsonMapper.ToObject(jsonstr);
        if (json.Count > 0)
        {
            JsonData item = null;
            for (int idx = 0; idx < json.Count; idx++)
            {
                RoleData data = new RoleData();
                item = json[idx];
                data.ID = int.Parse(item["ID"].ToString());
                data.Index = int.Parse(item["Index"].ToString());
                data.Name = item["Name"].ToString();
                data.Life = int.Parse(item["Life"].ToString());
                // Speed, TurnSpeed, GetEnergy, Price and SpeedHigh go through float.Parse, which
                // follows the current culture's number format.
                data.Speed = float.Parse(item["Speed"].ToString());
                data.TurnSpeed = float.Parse(item["TurnSpeed"].ToString());
                data.ModelName = item["ModelName"].ToString();
                data.GetEnergy = float.Parse(item["GetEnergy"].ToString());
                data.BuyMod = int.Parse(item["BuyMod"].ToString());
                data.Price = float.Parse(item["Price"].ToString());
                data.SpeedHigh = float.Parse(item["SpeedHigh"].ToString());
                data.Description = item["Description"].ToString();
                // Dictionary.Add throws on a repeated ID, so role IDs must be unique.
                page.Add(data.ID, data);
            }
        }
        else
            return null;

        return page;
    }
}
