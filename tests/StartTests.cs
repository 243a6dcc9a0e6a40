/*
 * Checks the boot into the main menu, quitting with Escape, and that the first-play event is sent
 * only once for a given save folder.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootShowsMainMenuAndEscapeQuits()
	{
		string shown = Screen();
		Assert.Contains("level: _lvl_mainmenu | popup: MainMenu", shown);
		Assert.Contains("[PlayButton]", shown);
		Assert.Contains("music theme fade in", string.Join("\n", Engine.log));
		Assert.False(GameObject.FindObjectOfType<HUDFPS>().enabled);
		Assert.Equal(7, RidingHall.GetNumChallenges());
		Assert.True(Logged("horse prefabs found: 3"));

		Run("key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TheFirstPlayEventIsSentOnceAcrossLaunchesWithOneSaveFolder()
	{
		Run("click PlayButton", "frames 10");
		Assert.True(Logged("Adjust: StartScreen_PlayButton"));
		// Rebooting with the same save folder keeps the flag that marks the event as sent.
		Host.Boot(saves);
		Run("click PlayButton", "frames 10");
		Assert.False(Logged("Adjust: StartScreen_PlayButton"));
	}
}
