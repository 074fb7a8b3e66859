/*
 * Plain record for one playable role row filled by RoleDataLoad, holding its speeds, energy gain,
 * purchase fields and text.
 */
using UnityEngine;
using LitJson;
public class RoleData
{
	public int ID;
    public int Index;
    public string Name;
    public int Life;
    public float Speed;
    public float TurnSpeed;
    public string ModelName;
    public float GetEnergy;
    public int BuyMod;
    public float Price;
    public float SpeedHigh;
    public string Description;
}
