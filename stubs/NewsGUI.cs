// Stands in for the cross-promotion news overlay's GUI: keeps the state only (Action = closed).
public static class NewsGUI
{
	public static News.GuiState state = News.GuiState.Action;

	public static void SetState(News.GuiState _state)
	{
		state = _state;
	}

	public static void OnCloseParentalPopup(News.GuiState _state)
	{
		state = _state;
	}
}

public class News
{
	public enum GuiState { Action, List, Detail }
}
