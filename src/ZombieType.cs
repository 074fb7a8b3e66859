/// <summary>
/// Zombie kinds, numbered 1 to 5; the default 0 names none.
/// </summary>
public enum ZombieType
{
    Primary = 1,
    Intermediate = 2,
    Fly = 3,
    Long = 4,
    Throw = 5
}
