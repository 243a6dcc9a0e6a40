/*
 * Every frame, shows both back buttons only inside a HouseInside level and writes money, the
 * player level from XP and the active horse's energy. Without a save or a horse, the texts keep
 * their old values. A pending XP flag on Game plays the particle once and is cleared.
 */
using UnityEngine;

/// <summary>
/// The in-game bar: money, level and the horse's energy; the back button only inside a house.
/// </summary>
public class IngameUI : MonoBehaviour
{
	public UIButton backToFarmButton;
	public UIButton hackCloseButton;
	public UITextField moneyText;
	public UITextField levelText;
	public UITextField energyText;
	public ParticleSystem xpParticle;

	public void Update()
	{
		bool inside = Game.level is HouseInside;
		backToFarmButton.gameObject.SetActive(inside);
		hackCloseButton.gameObject.SetActive(inside);

		SaveData saveData = Game.GetSaveData();
		if (saveData == null || saveData.horses == null || saveData.horses.Length == 0)
			return;

		moneyText.SetText(saveData.GetMoney().ToString());
		levelText.SetText(XP.GetLevelFromXp(saveData.GetXp()).ToString());
		// The cast truncates, so an energy of 49.7 shows as 49.
		energyText.SetText(((int) HorseManager.GetHorse().energy).ToString());

		if (Game.pendingXPParticle)
		{
			Game.pendingXPParticle = false;
			if (xpParticle != null)
				xpParticle.Play();
		}
	}
}
