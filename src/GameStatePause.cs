/*
 * An empty state subclass that sets its state to the Over value and overrides no hooks.
 */
using UnityEngine;

public class GameStatePause : BaseGameState
{
    public GameStatePause()
    {
        state = GameStateEnum.Over;
    }
}
