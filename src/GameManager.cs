/*
 * Shared game-wide state as a singleton. GetGameData copies saved player values into GameData and
 * tuning numbers from the static tables into fields. The remaining fields hold the current run's
 * score, life, energy, stage, combo and token display. GameLogic.Start calls GetGameData after
 * preferences and static data are loaded. Other controllers read these fields directly, such as
 * ZombieAccDistance for monster speed tiers.
 */
using UnityEngine;
using System;

public class GameManager : Singletion<GameManager>
{
	/* 怪物加速距离 */
	public float ZombieAccDistance;
	/* 怪物加速需要时间 */
	public float ZombieAccTime;
	/* 怪物减速到正常速度需要时间 */
	public float ZombieDecTime;
	/* 怪物旋转需要时间 */
	public float ZombieTurnTime;

	// 玩家每秒增加分数
	public int ScoreSpeed;

	// 相机相对位置
	public Vector3 CameraPos;
    //游戏中相对位置
    public Vector2 CameraComboPos;
    // 相机角度
    public Vector3 CameraAngle;

	// 视野警戒间距
	public float AlarmedDistance;

	public float EnergyMax;
	public float ConsumeSpeed;


	public float GoldMaxTime;
	public float GoldMinTime;
	public int GoldMaxCount;
	public int GoldMinCount;

	//暂停标志
	public bool isPause;
   
    //当前获得分数
    public int curScore;
    public int operation;
    public int life;
    public int reviveCount;
    public float energy;
    public bool isDeath;

    public int stage;
    public int stageMax;
    public bool isCombo;
    public int comboCount;

    public float curToken;
    public float interval;
    public bool isUpdateToken;

    public DateTime lastDate;

    /// <summary>
    /// Appends to GameData.roleIndexs without clearing it, so each call adds the stored roles
    /// again.
    /// </summary>
    public void GetGameData()
    {
		GameData.RoleIndex = Singleton<GamePlayerPrefsManager>.Instance.GetIntData ("PlayerRole");
		var roleDatas = Singleton<GamePlayerPrefsManager>.Instance.GetData ("PlayerRoles");
		for(int i = 0;i < roleDatas.Count;i++)
		{
			GameData.roleIndexs.Add(int.Parse(roleDatas[i].ToString()));
		}

        GameData.MaxGameScore = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerScore");
        GameData.GameToken = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("PlayerToken");
        operation = Singleton<GamePlayerPrefsManager>.Instance.GetIntData("OperationModel");


        ZombieAccDistance = GameStaticDataManager.staticData.Zombie_AccStartDistance;
        ZombieAccTime = GameStaticDataManager.staticData.Zombie_AccEndDistance;
        ZombieDecTime = GameStaticDataManager.staticData.Zombie_DecEndDistance;
        ZombieTurnTime = GameStaticDataManager.staticData.Zombie_TurnTime;

		ScoreSpeed = GameStaticDataManager.staticData.SecondScore;

        CameraPos = new Vector3(GameStaticDataManager.staticData.CameraPositionX,GameStaticDataManager.staticData.CameraPositionY,GameStaticDataManager.staticData.CameraPositionZ);
        CameraComboPos = new Vector3(0f, 25f, -25f);
        CameraAngle = new Vector3(GameStaticDataManager.staticData.CameraRotationX, GameStaticDataManager.staticData.CameraRotationY,GameStaticDataManager.staticData.CameraRotationZ);
        AlarmedDistance = 5f;

		EnergyMax = GameStaticDataManager.staticData.Player_AccEnergyMax;
		ConsumeSpeed = GameStaticDataManager.staticData.Player_AccLoseEnergy;

        GoldMaxTime = GameStaticDataManager.staticData.Gold_OutputTimeMax;
        GoldMinTime = GameStaticDataManager.staticData.Gold_OutputTimeMin;
        GoldMaxCount = GameStaticDataManager.staticData.Gold_OutputNumMax;
        GoldMinCount = GameStaticDataManager.staticData.Gold_OutputNumMin;


        // Starts three minutes in the past, so any elapsed-time check against it begins with 180
        // seconds already passed.
        lastDate = DateTime.Now.AddSeconds(-180);
    }

	public void SetStageInfo(CreateZombieData _data)
	{
		stage = _data.Index;
		stageMax = _data.Max;
	}

    /// <summary>
    /// Sets a per-step token change whose size is at least 1 and whose sign points toward
    /// GameData.GameToken. Example with deltaTime 0.02: a target of 100 from 40 gives 60 × 0.02 =
    /// 1.2. From 95 it gives 0.1, raised to 1. From 120 it gives -0.4, which becomes -1. When the
    /// values are already equal, isUpdateToken stays false.
    /// </summary>
    public void SetCurToken(int _curToken)
    {
        curToken = _curToken;
        isUpdateToken = false;
        if (curToken == GameData.GameToken)
            return;
        interval = (GameData.GameToken - curToken) * Time.deltaTime;
        int sign = interval < 0 ? -1 : 1;
        interval = Mathf.Abs(interval) < 1 ? 1f : Mathf.Abs(interval);
        interval *= sign;
        isUpdateToken = true;
    }


}
