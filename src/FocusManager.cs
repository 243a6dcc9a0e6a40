/// <summary>
/// One handler at a time holds the input focus until it releases it.
/// </summary>
public static class FocusManager
{
	static IFocusHandler holder;

	public static void RequestFocus(IFocusHandler _handler, FocusPriority _priority)
	{
		if (holder != null && holder != _handler)
			return;

		holder = _handler;
		_handler.OnGetFocus();
	}

	public static void ReleaseFocus(IFocusHandler _handler)
	{
		if (holder == _handler)
			holder = null;
	}
}
