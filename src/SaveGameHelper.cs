/*
 * Holds the one loaded SaveData and its file name, reached through a static instance set in the
 * constructor. A session creates or loads data, reads it through GetSaveData, writes it with Save
 * and drops it with UnloadSaveGame. GetSaveData warns and returns null whenever no data is loaded.
 */
using UnityEngine;

public class SaveGameHelper : MonoBehaviour
{
	[SerializeField]
	private SaveData saveGame;

	/// <summary>
	/// Target file for Save; set by CreateNewSaveGame and LoadSaveGame.
	/// </summary>
	private string currentSaveGameFile;
	private static SaveGameHelper instance;

	public SaveGameHelper()
	{
		instance = this;
	}

	public static SaveData GetSaveData()
	{
		if (instance == null || instance.saveGame == null)
		{
			Debug.LogWarning("accessing savedata which is not set yet, or already deleted");
			return null;
		}
		return instance.saveGame;
	}

	public static void CreateNewSaveGame(SaveGameSlot _slot)
	{
		instance.saveGame = new SaveData();
		instance.currentSaveGameFile = _slot.fileName;
		// A new save is named after the slot's localized text.
		instance.saveGame.name = LocaManager.GetString(_slot.locaId);
	}

	public static void SetSaveGameName(string _name)
	{
		instance.saveGame.name = _name;
		// The rename is written at once, but only if Save's conditions hold.
		Save();
	}

	public static void UnloadSaveGame()
	{
		if (instance.saveGame == null)
			return;

		instance.saveGame = null;
	}

	public static void LoadSaveGame(string _fileName)
	{
		UnloadSaveGame();
		Debug.Log("loading savegame...");

		// The loaded object is cast to SaveData, then stored with its file name.
		SaveData saveData = (SaveData) SaveGameManager.LoadSaveGame(_fileName, typeof(SaveData));

		instance.saveGame = saveData;
		instance.currentSaveGameFile = _fileName;
		Debug.Log("savegame loading complete... start playing!");
	}

	public static void Save()
	{
		// Outside the game nothing is written, even when save data is still loaded.
		if (Game.GetMenuController().isIngame==false)
		{
			Debug.Log("cannot save game because we are no longer in the game");
			return;
		}
		
		
		if (instance.saveGame != null)
		{
			Debug.LogWarning("autosaving game");
			SaveGameManager.WriteSaveGame(instance.saveGame, instance.currentSaveGameFile);
		}
		else
		{
			Debug.LogError("cannot save without savegame (probably in main menu?)");
		}
	}
}
