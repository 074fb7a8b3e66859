/*
 * Plain record for one row of the audio table, filled field by field by AudioDataLoad.
 */
using UnityEngine;
using LitJson;
public class AudioData
{
	public int ID;
    public int Index;
    public string Name;
    public string Path;
    public string Resource;
}
