/// <summary>
/// Host.Screen prints any button state other than Normal after the button's name.
/// </summary>
public enum ButtonState
{
	Normal,
	Off,
	Inactive
}
