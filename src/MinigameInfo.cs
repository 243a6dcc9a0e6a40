using UnityEngine;

/// <summary>
/// Per horse and mini-game: cooldown left and times played.
/// </summary>
[System.Serializable]
public class MinigameInfo
{
	public float cooldownSeconds;
	public int numPlayed;

	public static MinigameInfo GetMinigameInfo(MinigameType _type, Horse _horse)
	{
		Grow(_horse);
		return _horse.minigames[(int)_type];
	}

	public static int GetNumPlayedAll(MinigameType _type)
	{
		Horse[] horses = Game.GetSaveData().horses;
		int numPlayed = 0;
		for (int i = 0; horses != null && i < horses.Length; i++)
		{
			numPlayed += GetMinigameInfo(_type, horses[i]).numPlayed;
		}
		return numPlayed;
	}

	// Fills the horse's list up to MinigameType.COUNT (new horses, older saves), keeping entries by index.
	public static void Grow(Horse _horse)
	{
		int count = (int)MinigameType.COUNT;
		if (_horse.minigames != null && _horse.minigames.Length >= count)
			return;
		System.Array.Resize(ref _horse.minigames, count);
		for (int i = 0; i < count; i++)
		{
			if (_horse.minigames[i] == null)
				_horse.minigames[i] = new MinigameInfo();
		}
	}
}
