using UnityEngine;

/// <summary>
/// A character portrait with a localized message (PopupInfoText, and the tip on the results popup).
/// </summary>
public class InfoTextPopup : MonoBehaviour
{
	public UITextField text;
	public UITexture portrait;
	public Texture2D[] portraits;	// indexed by Portrait

	public static InfoTextPopup ShowPopup()
	{
		MenuController mc = Game.GetMenuController();
		mc.ShowPopup(PopupType.InfoText, PopupBehavior.ReopenIfAlreadyPresent);
		return mc.GetPopup().GetComponent<InfoTextPopup>();
	}

	public void Setup(Portrait _portrait, string _locaId)
	{
		text.SetLocalizedText(_locaId);
		portrait.texture = portraits[(int) _portrait];
	}

	public void OnCloseSelf(EventInfo _info)
	{
		MenuController.ClosePopup();
	}

	public static void ShowMinigameMessage()
	{
		ShowPopup().Setup(Portrait.Stable, "NPC_MINIGAME_INFO");
	}

	public static void ShowAchievementsIfRequired()
	{
		if (AchievementSystem.GetInstance().pendingIds.Count > 0)
			Game.GetMenuController().ShowPopup(PopupType.Achievements, PopupBehavior.ReopenIfAlreadyPresent);
	}
}
