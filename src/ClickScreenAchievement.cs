using UnityEngine;

// this is a test achievement which is not regularily used (not adding to play/pony achievement classes).
// enables us to test if some achievement popup was really doing its job (showing at the right time).
public class ClickScreenAchievement : Achievement
{
	public int numClicks;

	public override void Init()
	{
		nameLocaId = "AC_CLICK_TEST";
		descriptionLocaId = "ACD_CLICK_TEST";
	}
	
	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		return saveData.achievementData.numClickedAchievementButton >= numClicks;
	}
	
	public override string GetDescription()
	{
		string text = LocaManager.GetString(descriptionLocaId);
		// "%s" in the text becomes the click count needed.
		return text.Replace("%s", numClicks.ToString());
	}
}
