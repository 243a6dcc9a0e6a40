/// <summary>
/// A gait of the riding horse and its speed.
/// </summary>
[System.Serializable]
public class RunMode
{
	public WalkType walkType;
	public float speed;
}
