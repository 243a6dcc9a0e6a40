/// <summary>
/// The priority argument of FocusManager.RequestFocus, with the single value Default.
/// </summary>
public enum FocusPriority
{
	Default
}
