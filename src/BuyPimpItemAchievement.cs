/*
 * Achievement that counts as fulfilled once decoId appears in the save's purchased deco ids. Init
 * derives the description loca id from locaId, so locaId needs at least three characters.
 */
using UnityEngine;

public class BuyPimpItemAchievement : Achievement
{
	public int decoId;
	public string locaId;

	public override void Init()
	{
		nameLocaId = locaId;
		descriptionLocaId = "ACD_" + locaId.Substring(3);		// AC_* to ACD_*
	}

	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		// Linear scan; an empty purchase list means not fulfilled, and duplicate entries make no
		// difference.
		for (int i = 0; i < saveData.purchasedDecoIds.Length; ++i)
		{
			int id = saveData.purchasedDecoIds[i];
			if (id == decoId)
				return true;
		}

		return false;
	}

	public override string GetDescription()
	{
		return LocaManager.GetString(descriptionLocaId);
	}
}
