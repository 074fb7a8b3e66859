/*
 * Drives a single run. On entering, it resets score, life, revive count and the death flag from
 * static data, picks the first stage by score and spawns that stage's monsters. On each frame that
 * is neither paused nor dead, it adds score, spawns gold on a random timer and reads steering
 * input. Once the score reaches the stage maximum it moves on to the next stage. When life reaches
 * zero it sets the death flag and switches the camera, and later frames do nothing until the flag
 * is cleared, as EnterState does.
 */
using UnityEngine;

public class GameStateRun : BaseGameState
{
    #region GlobalVirables
    /// <summary>
    /// 玩家运行分数计算 -
    /// </summary>
    public float gameScore;//记录当前的积分，以秒计算
    /// <summary>
    /// 玩家金币生成间隔
    /// </summary>
    private float goldTime;//记录生成金币的时间段
    private float curGoldTime;//记录当前时间
    
    #endregion
    public GameStateRun()
    {
        state = GameStateEnum.Run;
    }

    public override void EnterState()
    {
        PlatformUtil.Instance().OnTDEvent("开始游戏");
        gameScore = 0;
        Singletion<GameManager>.Instance.curScore = 0;
        Singletion<GameManager>.Instance.life = GameStaticDataManager.GetRoleDataBaseIndex(GameData.RoleIndex).Life;
        Singletion<GameManager>.Instance.reviveCount = GameStaticDataManager.staticData.Revive_Count;
        Singletion<GameManager>.Instance.isDeath = false;
        CreateZombieData createZombieDataBase = GameStaticDataManager.GetCreateZombieDataBaseMinScore(Singletion<GameManager>.Instance.curScore);
        Singletion<GameManager>.Instance.SetStageInfo(createZombieDataBase);
        UIManager.Instance.ShowPage<UIGameRun>();
        Singletion<GameEntityManager>.Instance.playerCtrl.Recive();
        Singletion<GameEntityManager>.Instance.CreateMonster(createZombieDataBase.Num, createZombieDataBase.Zombie);
        
        //  获取
        goldTime = UnityEngine.Random.Range(Singletion<GameManager>.Instance.GoldMinTime , Singletion<GameManager>.Instance.GoldMaxTime);
    }
    public override void UpdateState()
    {
        //  暂停时 -- 状态暂停
        if (Singletion<GameManager>.Instance.isPause)
        {
            return;
        }
        if (Singletion<GameManager>.Instance.isDeath)
        {
            return;
        }
        // Death is handled once: setting isDeath here makes every following frame return early
        // above.
        if (Singletion<GameManager>.Instance.life <= 0)
        {
            Singletion<GameManager>.Instance.isDeath = true;
            Singletion<GameManager>.Instance.isCombo = false;
            Singletion<GameManager>.Instance.comboCount = 0;
            Singletion<GameEntityManager>.Instance.CameraCtrl.SetState((int)CameraState.Death);
            return;
        }
        //  分数增加
        gameScore += Time.deltaTime * Singletion<GameManager>.Instance.ScoreSpeed;
        // Only whole points are added and the fraction is carried over, e.g. 0.7 plus 0.6 adds 1
        // and leaves 0.3, so slow score speeds still add up.
        int tempScore = (int)gameScore;
        gameScore -= tempScore;
        Singletion<GameManager>.Instance.curScore += tempScore;

        //  当前时间累计 --> 设置一定范围内的生成时间间隔  
        #region Game GoldCoin
        curGoldTime += Time.deltaTime;
        // The timer restarts from zero rather than carrying the overshoot, and SetGold picks a new
        // random interval.
        if (curGoldTime >= goldTime)
        {
            curGoldTime = 0;
            SetGold();
        }
        #endregion

        // Tap steering works only in Custom mode; arrow keys work in every mode and run
        // afterwards, so they override a tap in the same frame.
        if (Singletion<GameManager>.Instance.operation == (int)OperationModel.Custom)
        {
            OperationMoveClick();
        }
        OperationMoveKeycode();

        //  分数到达一定程度 -- 怪物生成/地面生成改变
        if (Singletion<GameManager>.Instance.curScore >= Singletion<GameManager>.Instance.stageMax)
        {
            // A Next of -1 marks the last stage; the score then stays above stageMax, so this
            // lookup repeats every frame.
            int next = GameStaticDataManager.GetCreateZombieDataBaseIndex(Singletion<GameManager>.Instance.stage).Next;
            if (next == -1)
            {
                //  按照现有难度 无限游玩
                return;
            }
            CreateZombieData createZombieDataBase = GameStaticDataManager.GetCreateZombieDataBaseIndex(next);
            if (createZombieDataBase == null)
            {
                return;
            }
            Singletion<GameManager>.Instance.SetStageInfo(createZombieDataBase);
            Singletion<GameEntityManager>.Instance.CreateMonster(createZombieDataBase.Num , createZombieDataBase.Zombie);
            Singleton<SoundManage>.Instance.PlayMusic(Singleton<SoundManage>.Instance.GetAudioClipBaseIndex(SoundManage.NextState));
        }

    }

    /// <summary>
    /// 切换暂停状态
    /// </summary>
    /// <param name="pauseStatus"></param>
    public override void OnApplicationPause(bool pauseStatus)
    {
        // Only resuming is handled: an interstitial is requested, and unless the player is dead or
        // already paused, the pause view opens with its countdown.
        if (!pauseStatus)
        {
            //  恢复运行
            PlatformUtil.Instance().OnShowAdInterstitial("INTER_AD_2");
            //  判定是否死亡
            if (Singletion<GameManager>.Instance.isDeath)
            {
                return;
            }
            if (Singletion<GameManager>.Instance.isPause)
            {
                return;
            }
            UIManager.Instance.GetPage<UIGameRun>().OpenPause();
            UIManager.Instance.GetPage<UIGameRun>().StartPauseCountDown();
        }
    }

    #region 操作移动
    /// <summary>
    /// 滑动移动
    /// </summary>
    private void OperationMoveClick()
    {
        if (Input.GetMouseButton(0))
        {
            // The left half of the screen turns toward -up and the right half toward up;
            // TurnDirection is not reset here when nothing is pressed.
            if (Input.mousePosition.x < Screen.width / 2)
            {
                Singletion<GameEntityManager>.Instance.playerCtrl.TurnDirection = -Vector3.up;
            }
            else
            {
                Singletion<GameEntityManager>.Instance.playerCtrl.TurnDirection = Vector3.up;
            }
        }

    }
    /// <summary>
    /// 键盘移动
    /// </summary>
    private void OperationMoveKeycode()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Singletion<GameEntityManager>.Instance.playerCtrl.TurnDirection = -Vector3.up;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            // If both keys are held, the right arrow wins because it is checked last.
            Singletion<GameEntityManager>.Instance.playerCtrl.TurnDirection = Vector3.up;
        }
    }
    #endregion

    #region 金币生成
    /// <summary>
    /// 设置金币数量
    /// </summary>
    private void SetGold()
    {
        //  获取除最小金币数量的随机数，循环除的数，生成金币
        int count = UnityEngine.Random.Range(Singletion<GameManager>.Instance.GoldMinCount, Singletion<GameManager>.Instance.GoldMaxCount);
        // Random.Range on ints excludes the maximum, so a min of 2 and a max of 5 spawns 2 to 4
        // coins.
        for (int i = 0; i < count; i++)
        {
            Singletion<GameEntityManager>.Instance.CreateGold();
        }
        //  生成金币后重新设置随机的生成时间
        goldTime = UnityEngine.Random.Range(Singletion<GameManager>.Instance.GoldMinTime, Singletion<GameManager>.Instance.GoldMaxTime);
    }
    #endregion
}
