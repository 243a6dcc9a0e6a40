using UnityEngine;

/// <summary>
/// A button of the mini-game selection: starts its game in the stable, Off while cooling down or locked by XP.
/// </summary>
public class MinigameButton : MonoBehaviour
{
	public MinigameType minigameType;

	void Start()
	{
		EventListener listener = GetComponent<EventListener>();
		listener.target = Game.level.gameObject;
		listener.callback = "OnStartStroking";

		StrokeMinigame strokeGame = (Game.level as Stable).strokePrefab.GetComponent<StrokeMinigame>();
		MinigameVariation variation = strokeGame.GetVariation(minigameType);
		bool coolingDown = MinigameInfo.GetMinigameInfo(minigameType, HorseManager.GetHorse()).cooldownSeconds > 0;
		bool locked = Game.GetSaveData().GetXp() < variation.requiredXP;
		GetComponent<UIButton>().SetState(coolingDown || locked ? ButtonState.Off : ButtonState.Normal);
	}
}
