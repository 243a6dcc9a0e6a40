using UnityEngine;

/// <summary>
/// A label shown over a level object; hidden while a popup is open.
/// </summary>
public class Highlight : MonoBehaviour
{
	public UITextField uitext;
}
