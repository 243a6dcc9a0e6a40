using UnityEngine;

/// <summary>
/// Per-prefab settings that MenuController reads when opening and closing this popup.
/// </summary>
public class Popup : MonoBehaviour
{
	public PopupType type;
	public bool pauseOnOpen;
	public bool pauseOnClose;
	public bool hideIngameMenuWhenOpen;

	public void DisableBlockingRects()
	{
		// Disables every UIBlockingRect in the popup's children.
		UIBlockingRect[] rects = gameObject.GetComponentsInChildren<UIBlockingRect>();
		for (int i = 0; i < rects.Length; ++i)
			rects[i].enabled = false;
	}
}
