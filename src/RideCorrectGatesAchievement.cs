/*
 * Achievement fulfilled once the correct-gates counter in the horse or pony data reaches numGates.
 */
using UnityEngine;

public class RideCorrectGatesAchievement : Achievement
{
	public bool pony;
	public int numGates = 1;

	public override void Init()
	{
		nameLocaId = "AC_CORRECT_GATES";
		descriptionLocaId = "ACD_CORRECT_GATES";

		// Pony variants add "_PONY" to both loca ids.
		if (pony)
		{
			nameLocaId += "_PONY";
			descriptionLocaId += "_PONY";
		}
	}

	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		BaseAchievementData saveAchievementData = pony ?
			saveData.ponyAchievementData : saveData.achievementData;
		
		return saveAchievementData.numCorrectGates >= numGates;
	}

	public override string GetDescription()
	{
		string text = LocaManager.GetString(descriptionLocaId);
		// The description shows the gate threshold in place of "%s".
		return text.Replace("%s", numGates.ToString());
	}
}
