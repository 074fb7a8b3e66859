/// <summary>
/// Control mode saved as OperationModel: 1 is the joystick, 2 (Custom) taps on the screen halves.
/// </summary>
public enum OperationModel
{
    Custom = 2
}
