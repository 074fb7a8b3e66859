/// <summary>
/// Kind of object a collider belongs to, kept in BaseCollisionComponent.boxType.
/// </summary>
public enum BoxType
{
    Role,
    Ground,
    Gold
}
