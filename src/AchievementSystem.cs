/*
 * On Awake the component registers itself as the static instance, collects its child Achievement
 * components (inactive ones too) and initialises each one. UpdateAchievements then checks them
 * against the current save's achievementData, appending each newly fulfilled id to both
 * completedAchievements and pendingIds. The plain overload drains the same enumerator in one call,
 * while the coroutine form can pause after each achievement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Checks its child achievements against the save; newly completed ids wait in pendingIds for the popup.
/// </summary>
public class AchievementSystem : MonoBehaviour
{
	static AchievementSystem instance;
	public List<int> pendingIds = new List<int>();
	public Achievement[] achievements;

	public static AchievementSystem GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		achievements = GetComponentsInChildren<Achievement>(true);
		foreach (Achievement achievement in achievements)
		{
			achievement.Init();
		}
	}

	public void UpdateAchievements()
	{
		// With _spread false the enumerator never yields, so draining it finishes every check in
		// this one call.
		IEnumerator update = UpdateAchievements(false);
		while (update.MoveNext())
		{
		}
	}

	/// <summary>
	/// With _spread, one achievement is checked per frame.
	/// </summary>
	public IEnumerator UpdateAchievements(bool _spread)
	{
		SaveData saveData = Game.GetSaveData();
		// Without a save nothing is checked, and pendingIds stays unchanged.
		if (saveData == null)
			yield break;

		AchievementData data = saveData.achievementData;
		foreach (Achievement achievement in achievements)
		{
			// Ids already completed are skipped before IsFulfilled is asked, so an id is never
			// added twice.
			if (System.Array.IndexOf(data.completedAchievements, achievement.id) == -1 && achievement.IsFulfilled())
			{
				// The array grows by one per completion: [0,3] becomes [0,3,5].
				System.Array.Resize(ref data.completedAchievements, data.completedAchievements.Length + 1);
				data.completedAchievements[data.completedAchievements.Length - 1] = achievement.id;
				pendingIds.Add(achievement.id);
				Debug.Log("achievement completed: " + achievement.id + " " + achievement.nameLocaId);
			}
			if (_spread)
				yield return null;
		}
	}
}
