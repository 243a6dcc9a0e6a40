/// <summary>
/// Achievement counters kept per horse kind (horses and pony apart).
/// </summary>
[System.Serializable]
public class BaseAchievementData
{
	public int[] strokeGameCounts;
	public int numCorrectGates;
}
