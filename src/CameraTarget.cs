using UnityEngine;

/// <summary>
/// A camera pose: its transform's position and rotation.
/// </summary>
public class CameraTarget : MonoBehaviour
{
}
