using UnityEngine;
using System.Collections.Generic;
using LitJson;
/// <summary>
/// Shop item row filled by GameShopDataLoad. GoodsId is kept as a string, ProductPrice as a float
/// and Product as a list of integers.
/// </summary>
public class GameShopData
{
	public int ID;
    public int Index;
    public string GoodsId;
    public string Name;
    public string ProductDescription;
    public string ProductIcon;
    public float ProductPrice;
    public List<int> Product;
    public int ProductType;
    public int Count;
}
