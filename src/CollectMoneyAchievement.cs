/*
 * Achievement fulfilled once the saved collected-coin counter reaches numCollected; the
 * description shows that threshold in place of "%s".
 */
using UnityEngine;

public class CollectMoneyAchievement : Achievement
{
	public int numCollected;

	public override void Init()
	{
		nameLocaId = "AC_MONEY_COLLECT";
		descriptionLocaId = "ACD_MONEY_COLLECT";
	}

	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		return saveData.achievementData.numCollectedCoins >= numCollected;
	}

	public override string GetDescription()
	{
		string text = LocaManager.GetString(descriptionLocaId);
		return text.Replace("%s", numCollected.ToString());
	}
}
