using UnityEngine;

/// <summary>
/// Lists every achievement with its description and a done mark; opening it clears the pending ones.
/// </summary>
public class AchievementsPopup : MonoBehaviour
{
	public Transform listRoot;
	public GameObject rowPrefab;	// children: "Name", "Description" (UITextField), "Done"

	protected void Start()
	{
		AchievementSystem system = AchievementSystem.GetInstance();
		int[] completed = Game.GetSaveData().achievementData.completedAchievements;
		foreach (Achievement achievement in system.achievements)
		{
			GameObject row = (GameObject) Instantiate(rowPrefab);
			row.transform.parent = listRoot;
			Utils.FindTransformInChildren(row.transform, "Name").GetComponent<UITextField>().SetLocalizedText(achievement.nameLocaId);
			Utils.FindTransformInChildren(row.transform, "Description").GetComponent<UITextField>().SetText(achievement.GetDescription());
			Utils.FindTransformInChildren(row.transform, "Done").gameObject.SetActive(System.Array.IndexOf(completed, achievement.id) != -1);
		}
		system.pendingIds.Clear();
	}
}
