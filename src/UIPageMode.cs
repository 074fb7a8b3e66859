/// <summary>
/// Page modes; only NeedBack makes CheckIfNeedBack return true.
/// </summary>
public enum UIPageMode
{
    DoNothing,
    HideOther,
    NeedBack
}
