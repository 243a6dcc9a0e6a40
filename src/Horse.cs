using UnityEngine;

/// <summary>
/// One owned horse in the save. The slot is its index in SaveData.horses and its stable box.
/// </summary>
[System.Serializable]
public class Horse
{
	public const float MAX_ENERGY = 100;

	public HorseType horseType;
	public int slot;
	public MinigameInfo[] minigames;
	public int[] equippedItems;

	[SerializeField]
	private float currentEnergy = MAX_ENERGY / 2;

	// A property so XmlSerializer stores it; never leaves 0..MAX_ENERGY.
	public float energy
	{
		get { return currentEnergy; }
		set { currentEnergy = Mathf.Clamp(value, 0, MAX_ENERGY); }
	}
}
