/// <summary>
/// Phases of a game; Start is the default value 0.
/// </summary>
public enum GameStateEnum
{
    Start,
    Run,
    Over
}
