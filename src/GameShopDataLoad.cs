/*
 * Builds the shop table from the Resources text asset Data/GameShopData, parsed with LitJson as a
 * JSON array. Each element becomes a GameShopData keyed by ID, including its Product integer
 * array. An empty array returns null instead of an empty dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class GameShopDataLoad
{
    public GameShopDataLoad()
    {
    }

    public static Dictionary<int, GameShopData> LoadAll()
    {
        Dictionary<int, GameShopData> page = new Dictionary<int, GameShopData>();
        string jsonstr = string.Empty;
        // Resources.Load returns null for a missing asset, and the following line then throws.
        TextAsset DataText = Resources.Load("Data/GameShopData") as TextAsset;
        jsonstr = DataText.text;
        JsonData json = JsonMapper.ToObject(jsonstr);
        if (json.Count > 0)
        {
            JsonData item = null;
            for (int idx = 0; idx < json.Count; idx++)
            {
                GameShopData data = new GameShopData();
                item = json[idx];
                data.ID = int.Parse(item["ID"].ToString());
                data.Index = int.Parse(item["Index"].ToString());
                data.GoodsId = item["GoodsId"].ToString();
                data.Name = item["Name"].ToString();
                data.ProductDescription = item["ProductDescription"].ToString();
                data.ProductIcon = item["ProductIcon"].ToString();
                // float.Parse follows the current culture's number format when reading the price
                // text.
                data.ProductPrice = float.Parse(item["ProductPrice"].ToString());
                data.Product  = new List<int>();
                // item["Product"] must be a JSON array. Its Count sets how many entries the
                // unbraced loop below reads.
                int List_Product_count = item["Product"].Count;
                for (int i = 0; i < List_Product_count; i++)
                data.Product.Add( int.Parse(item["Product"][i].ToString()));
                data.ProductType = int.Parse(item["ProductType"].ToString());
                data.Count = int.Parse(item["Count"].ToString());
                // A repeated ID makes Dictionary.Add throw.
                page.Add(data.ID, data);
            }
        }
        else
            return null;

        return page;
    }
}
