/*
 * A lazily created singleton that holds one instance each of the start, run and over states, keyed
 * by enum value. It forwards per-frame updates and app-pause events to the current state. Init
 * must run before EnterNextState, which uses stateDic and curGameState without null checks.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameStateManager
{
    private static GameStateManager instance;
    public static GameStateManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameStateManager();
            }
            return instance;
        }
    }

    private Dictionary<int, BaseGameState> stateDic;
    private BaseGameState curGameState;

    private GameStateManager()
    {

    }
    /// <summary>
    /// 初始化状态
    /// </summary>   
    public void Init()
    {
        // Each call to Init builds fresh state objects and immediately enters Start.
        stateDic = new Dictionary<int, BaseGameState>();
        stateDic.Add((int)GameStateEnum.Start, new GameStateStart());
        stateDic.Add((int)GameStateEnum.Run, new GameStateRun());
        stateDic.Add((int)GameStateEnum.Over, new GameStateOver());
        //  开始的状态
        curGameState = stateDic[(int)GameStateEnum.Start];
        curGameState.EnterState();
    }

    public void Update()
    {
        if (curGameState != null)
        {
            curGameState.UpdateState();
        }
    }

    /// <summary>
    /// 状态切换
    /// </summary>
    /// <param name="_nextState"></param>
    public void EnterNextState(GameStateEnum _nextState)
    {
        // States without an entry, such as Pause, are ignored; switching to the current state
        // still runs its ExitState and then its EnterState.
        if (!stateDic.ContainsKey((int)_nextState))
        {
            return;
        }
        curGameState.ExitState();
        curGameState = stateDic[(int)_nextState];
        curGameState.EnterState();
    }

    /// <summary>
    /// 暂停或开始游戏
    /// </summary>
    /// <param name="pauseStatus"></param>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (curGameState != null)
        {
            curGameState.OnApplicationPause(pauseStatus);
        }
    }

}
