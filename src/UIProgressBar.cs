/// <summary>
/// fill goes from 0 (empty) to 1 (full).
/// </summary>
public class UIProgressBar : UIElement
{
	public float fill;
}
