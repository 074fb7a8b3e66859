/*
 * Base class for game states: subclasses override the enter, per-frame update, exit and app-pause
 * hooks that GameStateManager calls, and each hook does nothing by default.
 */
using UnityEngine;

public class BaseGameState
{
    public GameStateEnum state;
    public virtual void EnterState()
    {

    }
    public virtual void UpdateState()
    {

    }
    public virtual void ExitState()
    {

    }
    /// <summary>
    /// 状态切换
    /// </summary>
    /// <param name="_nextState"></param>
    public void EnterNextState(GameStateEnum _nextState)
    {
    }

    /// <summary>
    /// 切换暂停状态
    /// </summary>
    /// <param name="pauseStatus"></param>
    public virtual void OnApplicationPause(bool pauseStatus)
    {
    }
}
