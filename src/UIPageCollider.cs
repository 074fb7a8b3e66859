/// <summary>
/// Collider setting of a UI page; None is the only value.
/// </summary>
public enum UIPageCollider
{
    None
}
