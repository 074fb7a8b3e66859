/*
 * Plain record for one row of the effect table, filled by EffectDataLoad.
 */
using UnityEngine;
using LitJson;
public class EffectData
{
	public int ID;
    public int Index;
    public string Name;
    public string Path;
    public string Resource;
}
