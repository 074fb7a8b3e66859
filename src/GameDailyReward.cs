/*
 * Plain record for one daily reward row, filled by GameDailyRewardLoad.
 */
using UnityEngine;
using LitJson;
public class GameDailyReward
{
	public int ID;
    public int Index;
    public string Name;
    public int Days;
    public int GetGoldCoins;
}
