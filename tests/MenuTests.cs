/*
 * Drives the menus, popups, achievements, shop and back-key handling through typed commands
 * against a freshly booted game, then checks the screen text, the live save and the log. Most
 * tests call NewGame first and then set up conditions by writing straight into the live save
 * between commands. Answer is a receiver whose static counter records callbacks from confirm and
 * notify popups. Ach and Info supply the achievement lookups and riding records for the rule
 * checks in AchievementRules.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Receives the callback that Confirm and Notify name. calls is static, so the test can read it
/// without finding the instance. It keeps its value across tests, so it must be reset before use.
/// </summary>
public class Answer : MonoBehaviour
{
	public static int calls;
	/// <summary>
	/// Reached only through the method name passed to Confirm and Notify, so renaming it breaks
	/// that test.
	/// </summary>
	void OnYes(EventInfo _info) { calls++; }
}

public class MenuTests : GameTest
{
	/// <summary>
	/// Returns every registered achievement of type T in list order. The rule checks index into the
	/// result, so they depend on that order.
	/// </summary>
	static T[] Ach<T>() { return AchievementSystem.GetInstance().achievements.OfType<T>().ToArray(); }

	/// <summary>
	/// Builds a riding record with a fixed best lap time of 10. For example, Info(4, 1, 1) is
	/// challenge 4, played once, whose best run had one wrong gate.
	/// </summary>
	static RidingChallengeInfo Info(int _id, int _played, int _wrong = 0)
	{
		return new RidingChallengeInfo { id = _id, numPlayed = _played, best = new RidingResult { laptime = 10, numWrongGates = _wrong } };
	}

	[Fact]
	public void MiniGameShowsNewlyReachedAchievements()
	{
		NewGame();
		// Enters the stable, closes its hint, picks the first box and starts the stroke minigame.
		Run("click house_stable", "frames 60", "click ContinueButton", "frames 5", "click box_0", "frames 40", "click StrokeButton", "frames 40", "click ContinueButton", "frames 5");
		// Seven alternating 200-pixel drags, left to right and then back, are what this test
		// relies on to finish the game and reach the horseshoe achievement.
		for (int i = 0; i < 7; i++)
			Run(i % 2 == 0 ? "drag 400 300 600 300 10" : "drag 600 300 400 300 10");
		string shown = Run("frames 3", "screen");
		Assert.Contains("popup: Achievements", shown);
		Assert.Contains("Name: Collector\n  Description: Collect 1 horseshoes.\n  Done: done\n", shown);
		// The reached achievement must be recorded as completed, and nothing may stay pending once
		// the popup has shown it.
		Assert.Equal(new[] { 0 }, Save.achievementData.completedAchievements);
		Assert.Empty(AchievementSystem.GetInstance().pendingIds);
	}

	[Fact]
	public void StartingAGameClearsPendingForWhatTheSaveMet()
	{
		NewGame();
		// Writing the count directly meets a rule without any in-game event. Only loading slot 0
		// checks it, and afterwards achievement 2 must be completed with nothing pending.
		Save.achievementData.numClickedAchievementButton = 3;
		Run("click HomeButton", "frames 10", "click PlayButton", "frames 5", "click SlotButton0", "frames 20");
		Assert.Contains(2, Save.achievementData.completedAchievements);
		Assert.Empty(AchievementSystem.GetInstance().pendingIds);
	}

	[Fact]
	public void AchievementRules()
	{
		NewGame();
		RideCorrectGatesAchievement[] gates = Ach<RideCorrectGatesAchievement>();
		// The same pony gate count of 5 fails the first gate achievement and meets the second.
		Save.ponyAchievementData.numCorrectGates = 5;
		Assert.False(gates[0].IsFulfilled());
		Assert.True(gates[1].IsFulfilled());

		MinigameCountAchievement games = Ach<MinigameCountAchievement>()[0];
		int[] counts = Save.achievementData.strokeGameCounts;
		// The pony Stroke count and the unlisted Wash count are set high to show that neither
		// helps.
		Save.ponyAchievementData.strokeGameCounts[(int) MinigameType.Stroke] = 100;
		counts[(int) MinigameType.Wash] = 100;
		counts[(int) MinigameType.Stroke] = 60;
		Assert.False(games.IsFulfilled());
		// Listing Stroke twice must not count its 60 twice.
		games.minigameTypes = new[] { MinigameType.Stroke, MinigameType.Stroke };
		Assert.False(games.IsFulfilled());
		// Brush 40 plus Stroke 60 meet the goal together, so the counts of the listed types are
		// combined.
		games.minigameTypes = new[] { MinigameType.Brush, MinigameType.Stroke };
		counts[(int) MinigameType.Brush] = 40;
		Assert.True(games.IsFulfilled());

		RideCountAchievement rides = Ach<RideCountAchievement>()[0];
		// Only the horse's own records count. Twenty plays in the pony record don't meet the goal,
		// 19 plays fail, and adding a second challenge with 20 plays meets it.
		Save.ponyRiding = new[] { Info(0, 20) };
		Save.riding = new[] { Info(0, 19) };
		Assert.False(rides.IsFulfilled());
		Save.riding = new[] { Info(0, 19), Info(1, 20) };
		Assert.True(rides.IsFulfilled());

		CompleteChallengeGroupAchievement outdoor = Ach<CompleteChallengeGroupAchievement>()[0];
		// Each challenge here is played once, but the best run of challenge 4 had a wrong gate, so
		// the group is not complete. Replacing it with a clean result completes it.
		Save.riding = new[] { Info(0, 1), Info(1, 1), Info(3, 1), Info(4, 1, 1) };
		Assert.False(outdoor.IsFulfilled());
		Save.riding[3] = Info(4, 1);
		Assert.True(outdoor.IsFulfilled());

		BuyPimpItemAchievement saddle = Ach<BuyPimpItemAchievement>()[0];
		// Owning decoration 5 alone doesn't meet the saddle rule; adding id 0 does.
		Save.purchasedDecoIds = new[] { 5 };
		Assert.False(saddle.IsFulfilled());
		Save.purchasedDecoIds = new[] { 5, 0 };
		Assert.True(saddle.IsFulfilled());
	}

	[Fact]
	public void AchievementButtonListsAchievementsAndCountsClicks()
	{
		NewGame();
		Save.achievementData.completedAchievements = new[] { 1 };
		// The second click lands while the popup is still open and is counted too, so three clicks
		// give 3.
		string shown = Run("click AchievementButton", "frames 10", "click AchievementButton", "click CloseButton", "frames 10", "click AchievementButton", "screen");
		Assert.Contains("popup: Achievements", shown);
		Assert.Contains("Name: Saddled up\n  Description: Buy a saddle for your horse.\n  Done: done\n  Name: Curious\n  Description: Open the achievements 3 times.\n  Name: Gate master", shown);
		Assert.Equal(3, Save.achievementData.numClickedAchievementButton);
	}

	[Fact]
	public void ShopBuysThroughTheBillingStandInAndRestores()
	{
		NewGame();
		// The outdoor course is the second buy button. Buying it unowned fails, and restoring with
		// nothing owned reports that there was nothing to restore.
		Assert.Contains("Name: Outdoor course\n  Price: 0.99\n  [BuyButton]", Run("click ShopButton", "screen"));
		Assert.Contains("text: The purchase did not go through.", Run("click BuyButton#2", "frames 3", "screen"));
		Assert.Contains("text: There was nothing to restore.", Run("click ContinueButton", "frames 10", "click ShopButton", "click RestoreButton", "frames 3", "screen"));
		// Marks the product as held in the item store, so the next buy succeeds and writes both
		// purchase log lines.
		Own(InAppType.Outdoor);
		Assert.Contains("text: Thank you for your purchase!", Run("click ContinueButton", "frames 10", "click ShopButton", "click BuyButton#2", "frames 3", "screen"));
		Assert.True(Logged("Flurry: InApps_Bought IAP=IAP_Outdoor"));
		Assert.True(Logged("Flurry: InApp_Level IAP_Outdoor_Bought=0"));
		Assert.Contains("text: Your purchases were restored.", Run("click ContinueButton", "frames 10", "click ShopButton", "click RestoreButton", "frames 3", "screen"));
	}

	[Fact]
	public void ClosingWaitsForTheAnimationAndPausingPopupsStopTime()
	{
		NewGame();
		// The shop pauses time at once. Closing it takes a couple of frames before time resumes
		// and the popup is gone.
		Run("click ShopButton");
		Assert.Equal(0f, Time.timeScale);
		Run("click CloseButton", "frames 2");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(OpenPopup);
		// The decoration popup still shows two frames after closing and is gone five frames later,
		// so closing waits for its animation.
		Assert.Contains("popup: Decoration", Run("click DecoShopButton", "frames 6", "click CloseButton", "frames 2", "screen"));
		Assert.Contains("popup: none", Run("frames 5", "screen"));
		// Closing the slot list falls back to the main menu popup.
		Assert.Contains("popup: MainMenu", Run("click HomeButton", "frames 10", "click PlayButton", "frames 5", "click CloseButton", "frames 8", "screen"));
	}

	[Fact]
	public void SamePopupAgainIsSkippedReopenedOrClosed()
	{
		NewGame();
		MenuController mc = Game.GetMenuController();
		// Skip keeps the same instance, Reopen replaces it with a new popup of the same type, and
		// Close removes it.
		mc.ShowPopup(PopupType.Decoration, PopupBehavior.SkipIfAlreadyPresent);
		Popup first = OpenPopup;
		mc.ShowPopup(PopupType.Decoration, PopupBehavior.SkipIfAlreadyPresent);
		Assert.Same(first, OpenPopup);
		mc.ShowPopup(PopupType.Decoration, PopupBehavior.ReopenIfAlreadyPresent);
		Assert.NotSame(first, OpenPopup);
		Assert.Equal(PopupType.Decoration, OpenPopup.type);
		mc.ShowPopup(PopupType.Decoration, PopupBehavior.CloseIfAlreadyPresent);
		Assert.Null(OpenPopup);
	}

	[Fact]
	public void EscapeClosesTheNewsOverlayFirst()
	{
		// There is no NewGame here, so escape is handled in the main menu. In the Detail state,
		// escape hides that layer first and the app doesn't quit.
		NewsGUI.state = News.GuiState.Detail;
		Run("key Escape");
		Assert.True(Logged("hide parental popup by back button"));
		// From the List state, escape hides the news and moves the state to Action.
		NewsGUI.state = News.GuiState.List;
		Run("key Escape");
		Assert.True(Logged("hide news by back button"));
		Assert.Equal(News.GuiState.Action, NewsGUI.state);
		Assert.False(Engine.quit);
	}

	[Fact]
	public void EscapeInGameFollowsTheOpenPopup()
	{
		// With an empty save folder, Play goes straight to the farm and its welcome text, which
		// escape continues.
		Run("click PlayButton", "frames 10", "key Escape");
		Assert.True(Logged("continue button on infotext popup"));
		Assert.Null(OpenPopup);
		Run("click AchievementButton", "key Escape");
		Assert.Null(OpenPopup);
		// With nothing owned, entering the ride selection opens a quick-buy offer. Escape closes
		// it and returns the camera to the start.
		Assert.Contains("popup: QuickBuy", Run("click house_rideselection", "frames 40", "screen"));
		Assert.Contains("popup: none | camera: startCamera", Run("key Escape", "screen"));
	}

	[Fact]
	public void EscapeGoesBackInHouseSkipsFadeThenGoesHome()
	{
		NewGame();
		Assert.Contains("level: _lvl_farm", Run("click house_stable", "frames 60", "click ContinueButton", "frames 5", "key Escape", "frames 40", "screen"));
		CameraControl cam = CameraControl.GetInstance();
		// Setting nextTarget leaves a camera move pending. Escape completes it, making it current
		// and clearing nextTarget, instead of going back.
		CameraTarget target = new GameObject("fadeTarget").AddComponent<CameraTarget>();
		cam.nextTarget = target;
		Run("key Escape");
		Assert.Same(target, cam.currentTarget);
		Assert.Null(cam.nextTarget);
		// On the farm, escape goes to the main menu, and the menu key there writes its own log
		// line.
		Assert.Contains("level: _lvl_mainmenu", Run("key Escape", "frames 10", "key Menu", "screen"));
		Assert.True(Logged("Flurry: AndroidMenuButton"));
		Assert.Contains("popup: MainMenu", Run("click PlayButton", "frames 5", "key Escape", "screen"));
	}

	[Fact]
	public void NotifyAndConfirmCallTheGivenTarget()
	{
		NewGame();
		GameObject target = new GameObject("answer");
		target.AddComponent<Answer>();
		Answer.calls = 0;
		MenuController mc = Game.GetMenuController();
		// On Yes, OnYes is sent to the target, but the Confirm popup stays open; only No closes
		// it.
		mc.Confirm("Sell the horse?", target, "OnYes", "");
		Assert.Contains("text: Sell the horse?", Run("frames 6", "screen"));
		Run("click YesButton", "frames 10");
		Assert.Equal(1, Answer.calls);
		Assert.Equal(PopupType.Confirm, OpenPopup.type);
		Run("click NoButton", "frames 10");
		Assert.Null(OpenPopup);
		// Continuing the notice calls the target as well, bringing the count to 2.
		mc.Notify("Saved.", target, "OnYes");
		Assert.Contains("text: Saved.", Run("frames 6", "click ContinueButton", "screen"));
		Assert.Equal(2, Answer.calls);
	}

	[Fact]
	public void FirstPlayClickEverLogsAttributionOnce()
	{
		NewGame();
		// Together with the Play click inside NewGame this makes two clicks, yet the line may be
		// logged only once.
		Run("click HomeButton", "frames 10", "click PlayButton", "frames 5");
		Assert.Single(Engine.log, line => line.Contains("Adjust: StartScreen_PlayButton"));
	}

	[Fact]
	public void UpsightHorseshoesBecomeMoneyOtherRewardsAreErrors()
	{
		NewGame();
		// Only the first reward's quantity becomes money. The other reward name is logged as an
		// error.
		UpsightManager.RaiseUnlockedReward(new UpsightReward { name = "hufeisen", quantity = 5 });
		UpsightManager.RaiseUnlockedReward(new UpsightReward { name = "gems", quantity = 7 });
		Assert.Contains("money: 5", Screen());
		Assert.True(Logged("Error: unhandled playhaven reward type: gems"));
	}
}
