using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the example's scene in a fresh save folder; commands as typed into the example.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string saves = Path.Combine(Path.GetTempPath(), "horsefarm-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Host.Boot(saves);
	}

	public void Dispose()
	{
		if (Directory.Exists(saves))
			Directory.Delete(saves, true);
	}

	/// <summary>Runs the commands; returns what the last `screen` among them showed.</summary>
	protected string Run(params string[] _commands)
	{
		string shown = null;
		foreach (string command in _commands)
			shown = Host.Run(command) ?? shown;
		return shown;
	}

	protected string Screen()
	{
		return Host.Run("screen");
	}

	protected static bool Logged(string _text)
	{
		return Engine.log.Any(line => line.Contains(_text));
	}

	protected static SaveData Save
	{
		get { return Game.GetSaveData(); }
	}

	protected static Popup OpenPopup
	{
		get { return Game.GetMenuController().GetPopup(); }
	}

	/// <summary>Main menu to a new game on the farm, the welcome message closed.</summary>
	protected void NewGame()
	{
		Run("click PlayButton", "frames 10", "click ContinueButton", "frames 10");
	}

	protected static void Own(InAppType _type)
	{
		ItemStore store = GameObject.FindObjectOfType<ItemStore>();
		foreach (StoreItemComponent item in store.GetAvailableProductsWithoutValidation())
			if (item.GetComponent<InAppConnection>().inAppType == _type)
				store.SetProductAmount(item.ProductId, 1);
	}
}
