using UnityEngine;

/// <summary>
/// Marks where a Long monster grows its thrower.
/// </summary>
public class MarkPoint : MonoBehaviour
{
}
