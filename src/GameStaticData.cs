/*
 * Global tuning values for the game: revive wait and count, money and gold ranges, zombie spawn
 * timing and distances, camera position and rotation, and player energy settings.
 */
using UnityEngine;
using LitJson;
public class GameStaticData
{
	public int ID;
    public int Index;
    public float Resurrection_WaitingTime;
    public int Money_NumMin;
    public int Money_NumMax;
    public int Money_FirstWatch;
    public int Money_GameEndWatchMin;
    public int Money_GameEndWatchMax;
    public float Zombie_BornSelectTimeMin;
    public float Zombie_BornSelectTimeMax;
    public float Zombie_AccStartDistance;
    public float Zombie_AccEndDistance;
    public int StartRole;
    public int SecondScore;
    /// <summary>
    /// Camera position and rotation are stored as separate X, Y and Z floats, one per JSON key,
    /// rather than as vectors.
    /// </summary>
    public float CameraPositionX;
    public float CameraPositionY;
    public float CameraPositionZ;
    public float CameraRotationX;
    public float CameraRotationY;
    public float CameraRotationZ;
    public float Zombie_DecEndDistance;
    public float Zombie_TurnTime;
    public float Player_PanicRange;
    public float Player_AccEnergyMax;
    public float Player_AccGetEnergy;
    public float Player_AccLoseEnergy;
    public float Gold_OutputTimeMin;
    public float Gold_OutputTimeMax;
    public int Gold_OutputNumMin;
    public int Gold_OutputNumMax;
    public int Revive_Count;
    public int AdsReward;
}
