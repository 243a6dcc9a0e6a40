/*
 * Exercises the save slots on the main menu: listing, loading, deleting and naming. It also tests
 * the data rules of SaveData, reading slot files back through File to check what was written to
 * disk. Several tests set fields on the live save and leave via Home or Escape so the game writes
 * it. Others build SaveData objects directly to test migration and unlocking without the scene.
 * Each test instance boots into its own temporary folder, so slot files never carry between tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	/// <summary>
	/// Reads a slot's file from disk as stored, separately from the live save.
	/// </summary>
	static SaveData File(int _slot)
	{
		return (SaveData) SaveGameManager.LoadSaveGame("savegame_" + _slot + ".xml", typeof(SaveData));
	}

	void NewGameAndHome()
	{
		NewGame();
		Run("click HomeButton", "frames 10");
	}

	[Fact]
	public void PlayListsSlotsWithNameStarsAndDeleteButtons()
	{
		NewGame();
		// With 100 xp, slot 0 shows 4 stars. Only filled slots get a delete button.
		Save.m_xp = 100;
		Run("click HomeButton", "frames 10");
		string shown = Run("click PlayButton", "frames 10", "screen");
		Assert.Contains("popup: LoadAndSave", shown);
		// Carriage returns are removed so the match holds whatever line endings the screen text
		// uses.
		Assert.Contains("[SlotButton0: Farm 1]\n  [DeleteButton0]\n  starCount: 4\n  [SlotButton1: Empty]\n  [SlotButton2: Empty]", shown.Replace("\r", ""));
		Assert.DoesNotContain("DeleteButton1", shown);
		Assert.DoesNotContain("DeleteButton2", shown);
	}

	[Fact]
	public void PlayWithoutSaveFilesStartsNewGameInFirstSlot()
	{
		// With no files, Play skips the list and creates slot 0 only.
		string shown = Run("click PlayButton", "frames 10", "screen");
		Assert.Contains("level: _lvl_farm", shown);
		Assert.Equal("Farm 1", File(0).name);
		Assert.False(SaveGameManager.DoesFileExist("savegame_1.xml"));
	}

	[Fact]
	public void EmptySlotStartsNamedNewGameWithHorses()
	{
		NewGameAndHome();
		// Owning the pony adds it as a third horse on a new farm, and the farm is named by the
		// one-based slot number.
		Own(InAppType.Pony);
		string shown = Run("click PlayButton", "frames 10", "click SlotButton2", "frames 10", "screen");
		Assert.Contains("level: _lvl_farm", shown);
		SaveData saved = File(2);
		Assert.Equal("Farm 3", saved.name);
		Assert.Equal(new[] { HorseType.BigBrownHorse, HorseType.BigWhiteHorse, HorseType.PremiumPony }, saved.horses.Select(h => h.horseType));
		Assert.Equal(0, saved.activeHorseSlot);
		Assert.Equal("Farm 3", Save.name);
	}

	[Fact]
	public void FilledSlotLoadsMigratesAndGoesToFarm()
	{
		NewGame();
		Save.m_xp = 30;
		// Clearing the flag makes loading grant the level coins, and 30 xp gives 2.
		Save.hasGotLevelMoney = false;
		Run("click HomeButton", "frames 10");
		string shown = Run("click PlayButton", "frames 10", "click SlotButton0", "frames 10", "screen");
		Assert.Contains("level: _lvl_farm", shown);
		Assert.True(Logged("Upsight: placement after_load"));
		Assert.Equal(30, Save.m_xp);
		Assert.True(Save.hasGotLevelMoney);
		Assert.Equal(2, Save.GetMoney());
	}

	[Fact]
	public void SlotClickedBeforeTheListIsOnTheScreenReachesNothing()
	{
		NewGame();
		Save.m_xp = 30;
		// The slot click in the same step as Play reaches nothing because the list isn't up yet.
		// The file still holds the 30 xp that Home saved, and a later click loads it.
		Run("click HomeButton", "frames 10", "click PlayButton", "click SlotButton0");
		Assert.Equal(30, File(0).m_xp);
		Assert.Contains("level: _lvl_farm", Run("frames 10", "click SlotButton0", "frames 10", "screen"));
		Assert.Equal(30, Save.m_xp);
	}

	[Fact]
	public void DeleteAsksFirstAndDeletingLastSaveStartsNewGame()
	{
		NewGame();
		Save.m_money = 5;
		Run("click HomeButton", "frames 10");
		// Copying slot 0's file makes a second filled slot without playing again.
		System.IO.File.Copy(Path.Combine(saves, "savegame_0.xml"), Path.Combine(saves, "savegame_1.xml"));
		string shown = Run("click PlayButton", "frames 10", "click DeleteButton1", "frames 2", "screen");
		Assert.Contains("title: Really delete this farm?", shown);
		Assert.DoesNotContain("[SlotButton", shown);
		// After No, the question is gone and the file still exists.
		shown = Run("click SlotButton0", "click NoButton", "frames 2", "screen");
		Assert.DoesNotContain("Really delete", shown);
		Assert.True(SaveGameManager.DoesFileExist("savegame_1.xml"));

		shown = Run("click DeleteButton1", "frames 2", "click YesButton", "frames 2", "screen");
		Assert.False(SaveGameManager.DoesFileExist("savegame_1.xml"));
		Assert.Contains("popup: LoadAndSave", shown);
		Assert.Contains("[SlotButton1: Empty]", shown);
		Assert.DoesNotContain("DeleteButton1", shown);

		// Deleting the last save starts a new game in slot 0, so its money is back to 0 instead of
		// 5.
		shown = Run("click DeleteButton0", "frames 2", "click YesButton", "frames 10", "screen");
		Assert.Contains("level: _lvl_farm", shown);
		Assert.Equal(0, File(0).m_money);
	}

	[Fact]
	public void HomeButtonAndEscapeSaveAndReturnToMenu()
	{
		NewGame();
		Save.m_xp = 7;
		// Home and escape both save before returning, so the file holds the latest xp.
		string shown = Run("click HomeButton", "frames 10", "screen");
		Assert.Contains("level: _lvl_mainmenu | popup: MainMenu", shown);
		Assert.Equal(7, File(0).m_xp);

		Run("click PlayButton", "frames 10", "click SlotButton0", "frames 10");
		Save.m_xp = 9;
		shown = Run("key Escape", "frames 10", "screen");
		Assert.Contains("level: _lvl_mainmenu | popup: MainMenu", shown);
		Assert.Equal(9, File(0).m_xp);
	}

	[Fact]
	public void SetSaveGameNameWritesTheLoadedSave()
	{
		NewGame();
		SaveGameHelper.SetSaveGameName("Sunny Acres");
		Assert.Equal("Sunny Acres", File(0).name);
	}

	[Fact]
	public void CorruptSaveFileCountsAsEmptyAndStartsNewGame()
	{
		// An unreadable file is logged and listed as empty, and choosing that slot writes a new
		// farm with two horses.
		System.IO.File.WriteAllText(Path.Combine(saves, "savegame_1.xml"), "not a save");
		string shown = Run("click PlayButton", "frames 10", "screen");
		Assert.Contains("[SlotButton1: Empty]", shown);
		Assert.True(Logged("savegame seems to be corrupted: savegame_1.xml"));

		shown = Run("click SlotButton1", "frames 10", "screen");
		Assert.Contains("level: _lvl_farm", shown);
		Assert.Equal("Farm 2", File(1).name);
		Assert.Equal(2, File(1).horses.Length);
	}

	[Fact]
	public void MigrationGrowsOldArraysAndGrantsLevelCoinsOnce()
	{
		SaveData data = new SaveData();
		data.m_xp = 60;
		data.hasSeenRiding = new[] { true, false, true, false, false, false, false, true };
		data.ponyAchievementData = new BaseAchievementData();
		data.ponyAchievementData.strokeGameCounts = new[] { 4 };
		// Running migration twice checks that a second run changes nothing. The seen flags are cut
		// to six, the pony counts grow to COUNT and keep the old value, the missing data is
		// created, the first four challenges are unlocked, and 60 xp grants 3 coins only once.
		data.SavegameMigration();
		data.SavegameMigration();

		Assert.Equal(new[] { true, false, true, false, false, false }, data.hasSeenRiding);
		Assert.Equal((int) MinigameType.COUNT, data.ponyAchievementData.strokeGameCounts.Length);
		Assert.Equal(4, data.ponyAchievementData.strokeGameCounts[0]);
		Assert.Equal((int) MinigameType.COUNT, data.achievementData.strokeGameCounts.Length);
		Assert.Equal(new[] { true, true, true, true, false }, data.unlockedChallenges.Take(5));
		Assert.Equal(3, data.GetMoney());
		Assert.Equal(3, data.achievementData.numCollectedCoins);

		// A short array is padded with false up to six entries.
		data.hasSeenRiding = new[] { true };
		data.SavegameMigration();
		Assert.Equal(new[] { true, false, false, false, false, false }, data.hasSeenRiding);
	}

	[Fact]
	public void AddXpPaysOneCoinPerLevelAndOnlyGainsCountAsCollected()
	{
		NewGame();
		// Adding 5 xp pays nothing, while 100 in total pays 4 coins. Spending 3 leaves 1, but the
		// collected count stays at 4, and AddXp also writes the file.
		Save.AddXp(5);
		Assert.Equal(0, Save.GetMoney());
		Save.AddXp(95);
		Assert.Equal(4, Save.GetMoney());
		Save.AddMoney(-3);
		Assert.Equal(1, Save.GetMoney());
		Assert.Equal(4, Save.achievementData.numCollectedCoins);
		Assert.Equal(100, File(0).m_xp);
	}

	[Fact]
	public void UnlockChallengeGrowsFlagsAndOnlyLockedOnesNeedIt()
	{
		GateChallenge free = new GameObject("free").AddComponent<GateChallenge>();
		free.id = 9;
		GateChallenge locked = new GameObject("locked").AddComponent<GateChallenge>();
		locked.needsUnlock = true;
		locked.id = 2;
		SaveData data = new SaveData();
		// A challenge without needsUnlock is open whatever its id, while a locked one needs its
		// flag.
		Assert.True(data.IsChallengeUnlocked(free));
		Assert.False(data.IsChallengeUnlocked(locked));

		data.UnlockChallenge(2);
		Assert.True(data.IsChallengeUnlocked(locked));
		// Unlocking id 5 grows the array to six entries, and id 7, past the end, reads as locked.
		data.UnlockChallenge(5);
		Assert.Equal(new[] { false, false, true, false, false, true }, data.unlockedChallenges);
		locked.id = 7;
		Assert.False(data.IsChallengeUnlocked(locked));
	}
}
