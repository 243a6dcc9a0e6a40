/// <summary>
/// The horses' counters plus the save-wide ones, and the ids of completed achievements.
/// </summary>
[System.Serializable]
public class AchievementData : BaseAchievementData
{
	public int[] completedAchievements;
	public int numCollectedCoins;
	public int numClickedAchievementButton;
}
