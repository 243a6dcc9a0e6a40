/// <summary>
/// The argument of every UI callback: the listener that fired it.
/// </summary>
public class EventInfo
{
	public EventListener caller;

	public EventInfo(EventListener _caller)
	{
		caller = _caller;
	}
}
