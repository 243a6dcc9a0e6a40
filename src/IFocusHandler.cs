/// <summary>
/// Receives OnGetFocus when FocusManager grants it the input focus.
/// </summary>
public interface IFocusHandler
{
	void OnGetFocus();
}
