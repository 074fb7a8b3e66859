/// <summary>
/// Side a collider's object belongs to; None is the default.
/// </summary>
public enum RoleType
{
    None,
    Player,
    Monster
}
