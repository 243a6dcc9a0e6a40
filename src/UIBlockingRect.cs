using UnityEngine;

/// <summary>
/// Swallows touches on the area it covers while enabled.
/// </summary>
public class UIBlockingRect : MonoBehaviour
{
}
