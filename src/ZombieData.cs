/*
 * Per-type enemy row filled by ZombieDataLoad: life, three move speeds, three turn speeds, score,
 * spawn interval, model name, enemy type and lifetime.
 */
using UnityEngine;
using LitJson;
public class ZombieData
{
	public int ID;
    public int Index;
    public string Name;
    public int Life;
    public float SpeedLow;
    public float Speed;
    public float SpeedHigh;
    public float TurnSpeedLow;
    public float TurnSpeed;
    public float TurnSpeedHight;
    public int Score;
    public float CreateInterval;
    public string ModelName;
    public int EnemyType;
    public float Lifetime;
}
