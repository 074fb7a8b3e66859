using UnityEngine;

/// <summary>
/// Joystick graphic on the run page.
/// </summary>
public class ScrollCircle : MonoBehaviour
{
}
