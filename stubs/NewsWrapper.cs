// Stands in for the cross-promotion news overlay plug-in: shows nothing, keeps the state only.
using UnityEngine;

public static class NewsWrapper
{
	public static void Show()
	{
		Debug.Log("News: show");
		NewsGUI.SetState(News.GuiState.Action);
	}

	public static void Hide()
	{
		Debug.Log("News: hide");
		NewsGUI.SetState(News.GuiState.Action);
	}
}
