/*
 * Achievement that sums the saved play counts of the listed minigame types, for horse or pony
 * data, and compares the total with playCount.
 */
using UnityEngine;
using System;

public class MinigameCountAchievement : Achievement
{
	public MinigameType[] minigameTypes;
	public int playCount = 100;
	public bool pony;

	public override void Init()
	{
		// The loca id comes from the first type only, e.g. "AC_MINIGAME_" plus the first type's
		// name in upper case.
		string upperCaseName = minigameTypes[0].ToString().ToUpper();
		nameLocaId = "AC_MINIGAME_" + upperCaseName;
		descriptionLocaId = "ACD_MINIGAME_" + upperCaseName;

		if (pony)
		{
			nameLocaId += "_PONY";
			descriptionLocaId += "_PONY";
		}
	}

	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();

		BaseAchievementData achievementData = pony ?
			saveData.ponyAchievementData : saveData.achievementData;

		// sum up number of plays
		int numPlays = 0;
		// Each saved count is added once even if its type is listed twice, because the inner loop
		// breaks on the first match. Example: types {2, 5} with counts 3 and 4 at those indices
		// give 7. Types beyond the array length add nothing.
		for (int i = 0, end = achievementData.strokeGameCounts.Length; i < end; ++i)
		{
			for (int j = 0; j < minigameTypes.Length; ++j)
			{
				if (i == (int) minigameTypes[j])
				{
					numPlays += achievementData.strokeGameCounts[i];
					break;
				}
			}
		}

		Debug.Log("total minigame play count: " + numPlays + " / " + this.playCount);
		return numPlays >= playCount;
	}

	public override string GetDescription()
	{
		string text = LocaManager.GetString(descriptionLocaId);
		return text.Replace("%s", playCount.ToString());
	}
}
