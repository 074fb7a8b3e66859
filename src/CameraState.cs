/// <summary>
/// Camera states, numbered from 1, so the default value 0 names none.
/// </summary>
public enum CameraState
{
    Normal = 1,
    Combo = 2,
    Death = 3
}
