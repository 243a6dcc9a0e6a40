/*
 * Loads one horse prefab per HorseType from Resources into a static table, and reads and changes
 * the horse array of the current save. Horses are looked up by their slot field. FindHorses must
 * run before GetHorsePrefabForSlot can return anything.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The horse prefabs by type and the horses of the loaded save.
/// </summary>
public static class HorseManager
{
	static Dictionary<HorseType, HorsePrefab> prefabs = new Dictionary<HorseType, HorsePrefab>();

	public static void FindHorses()
	{
		prefabs.Clear();
		for (HorseType type = HorseType.None; type < HorseType.COUNT; type++)
		{
			// Types with no prefab at horses/<type name>, or whose root lacks HorsePrefab, are
			// skipped, so the table can hold fewer entries than HorseType.COUNT.
			GameObject go = Resources.Load("horses/" + type) as GameObject;
			HorsePrefab prefab = go != null ? go.GetComponent<HorsePrefab>() : null;
			if (prefab != null)
				prefabs[type] = prefab;
		}
		Debug.Log("horse prefabs found: " + prefabs.Count);
	}

	public static void AddHorse(HorseType _type)
	{
		SaveData saveData = Game.GetSaveData();
		Horse horse = new Horse();
		horse.horseType = _type;
		// The new horse's slot is the current array length: with two horses saved it gets slot 2,
		// and with a null array it gets 0. Array.Resize then creates or grows the array, so slot
		// and index match.
		horse.slot = saveData.horses == null ? 0 : saveData.horses.Length;
		MinigameInfo.Grow(horse);
		horse.equippedItems = DecoManager.GetDefaultEquipment(horse);

		System.Array.Resize(ref saveData.horses, horse.slot + 1);
		saveData.horses[horse.slot] = horse;
		Debug.Log("added horse: " + _type + " in slot " + horse.slot);
	}

	/// <summary>
	/// Null when no save is loaded or it has no horses.
	/// </summary>
	public static Horse GetHorse()
	{
		SaveData saveData = Game.GetSaveData();
		if (saveData == null || saveData.horses == null || saveData.horses.Length == 0)
			return null;
		// An out-of-range active slot is clamped to the first or last horse instead of throwing.
		return saveData.horses[Mathf.Clamp(saveData.activeHorseSlot, 0, saveData.horses.Length - 1)];
	}

	/// <summary>
	/// Keeps the current horse when no horse has that slot.
	/// </summary>
	public static void SelectHorse(int _slot)
	{
		if (FindHorse(_slot) != null)
			Game.GetSaveData().activeHorseSlot = _slot;
	}

	public static bool HasHorse(HorseType _type)
	{
		Horse[] horses = Game.GetSaveData().horses;
		for (int i = 0; horses != null && i < horses.Length; i++)
		{
			if (horses[i].horseType == _type)
				return true;
		}
		return false;
	}

	public static HorsePrefab GetHorsePrefabForSlot(int _slot)
	{
		Horse horse = FindHorse(_slot);
		HorsePrefab prefab = null;
		if (horse != null)
			prefabs.TryGetValue(horse.horseType, out prefab);
		return prefab;
	}

	public static BaseAchievementData GetCurrentHorseAchievementData()
	{
		SaveData saveData = Game.GetSaveData();
		if (GetHorse().horseType == HorseType.PremiumPony)
			return saveData.ponyAchievementData;
		return saveData.achievementData;
	}

	static Horse FindHorse(int _slot)
	{
		Horse[] horses = Game.GetSaveData().horses;
		for (int i = 0; horses != null && i < horses.Length; i++)
		{
			if (horses[i].slot == _slot)
				return horses[i];
		}
		return null;
	}
}
