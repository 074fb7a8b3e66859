/// <summary>
/// Page type kept by BaseUIPage; Normal is the only value.
/// </summary>
public enum UIPageType
{
    Normal
}
