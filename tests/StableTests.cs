/*
 * Drives the stable level through the GameTest harness, which sends clicks, drags, key presses and
 * frame advances through Run and returns "screen" snapshots. Each test then checks the screen
 * text, log lines and save data. Most tests enter through Enter and cover box selection, swipes,
 * the stroke minigame and its follow-up, back handling, cooldowns and energy. Play starts a game
 * at box 1 and closes its first-play hint, so drags sent afterwards go to a running game.
 * Save.horses[1] is the horse in box 1, and Info reads its per-game records.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StableTests : GameTest
{
	/// <summary>
	/// A second Drag finishes the game, which is why tests send it twice.
	/// </summary>
	const string Drag = "drag 200 384 824 384 5"; // over the horse: 61% of a game

	/// <summary>
	/// Indexes the minigame list by the enum's integer value, so the list's order must follow
	/// MinigameType.
	/// </summary>
	static MinigameInfo Info(MinigameType _type) { return Save.horses[1].minigames[(int)_type]; }

	/// <summary>
	/// A disabled button shows in the screen text as "[NameButton] Off", e.g. Off(shown, "Stroke")
	/// looks for "[StrokeButton] Off".
	/// </summary>
	static bool Off(string _shown, string _game) { return _shown.Contains("[" + _game + "Button] Off"); }

	/// <summary>
	/// While a box is focused, the other boxes' colliders are disabled, and this reads that flag
	/// for box_N.
	/// </summary>
	static bool Collider(int _box) { return GameObject.Find("box_" + _box).GetComponent<BoxCollider>().enabled; }

	/// <summary>
	/// The first visit opens an info popup, which ContinueButton closes after 60 frames of entry.
	/// </summary>
	void Enter() { NewGame(); Run("click house_stable", "frames 60", "click ContinueButton", "frames 10"); }

	/// <summary>Starts the game at box 1; returns the screen with its first-play hint, then closes that.</summary>
	string Play(string _game)
	{
		// The snapshot is taken before Continue so callers can check the hint, camera and starting
		// progress.
		string shown = Run("click box_1", "frames 30", "click " + _game + "Button", "frames 30", "screen");
		Run("click ContinueButton", "frames 5");
		return shown;
	}

	[Fact]
	public void EnteringSpawnsEachHorseInItsBoxWithItsIdleOffsetBySlot()
	{
		// Uses NewGame rather than Enter so the first-visit popup is still open to be checked.
		NewGame();
		Assert.Contains("popup: InfoText", Run("click house_stable", "frames 60", "screen"));
		Assert.True(Save.hasSeenStable);
		// Boxes 0 to 2 sit at z 5, 0 and -5, one slot every 5 units.
		GameObject[] boxes = Enumerable.Range(0, 3).Select(i => GameObject.Find("box_" + i)).ToArray();
		Assert.Equal(new[] { 5f, 0f, -5f }, boxes.Select(b => b.transform.position.z));
		HorsePrefab[] horses = boxes.Select(b => b.GetComponentInChildren<HorsePrefab>()).ToArray();
		// Slot 1's idle clip runs 2/3 second ahead of slot 0's (compared to 3 decimals), so
		// neighbouring horses do not move in step.
		Assert.Equal(2f / 3, horses[1].horseStable.animation["idle"].time - horses[0].horseStable.animation["idle"].time, 3);
		Assert.True(horses[1].horseStable.animation.IsPlaying("idle") && horses[1].horseRide == null);
		// A new game has no horse in slot 2, and the stable logs the missing prefab instead of
		// failing.
		Assert.Null(horses[2]);
		Assert.True(Logged("horse prefab not found for slot=2"));
	}

	[Fact]
	public void ClickingABoxSelectsItsHorseAndOffersItsGamesOrThePony()
	{
		Enter();
		string shown = Run("click box_0", "frames 30", "screen");
		Assert.Contains("popup: MinigameSelection | camera: box_0", shown);
		// Without extra XP Brush is off; the cooldown test shows it turning on after AddXp(10).
		Assert.True(!Off(shown, "Stroke") && Off(shown, "Brush"));
		Assert.Equal(0, Save.activeHorseSlot);
		Assert.False(Collider(1));
		// Escape returns to the overview first, since box 2's collider is off while box 0 is
		// focused.
		shown = Run("key Escape", "frames 40", "click box_2", "frames 30", "screen");
		Assert.Contains("popup: QuickBuy | camera: box_2", shown);
		Assert.Contains("pony", shown);
		// The empty slot only offers the pony and has no continue button, and it leaves
		// activeHorseSlot at 0.
		Assert.DoesNotContain("ContinueButton", shown);
		Assert.Equal(0, Save.activeHorseSlot);
	}

	[Fact]
	public void ABoxWhoseColliderIsOffCannotBeTapped()
	{
		Enter();
		// Box 1's collider is off while box 0 is focused, so the second click changes neither the
		// camera nor the slot.
		Assert.Contains("camera: box_0", Run("click box_0", "frames 30", "click box_1", "frames 30", "screen"));
		Assert.Equal(0, Save.activeHorseSlot);
	}

	[Fact]
	public void SwipesGoToTheNeighbourBoxAndUpToTheOverview()
	{
		Enter();
		Run("click box_1", "frames 30");
		// Leftward drag (x 900 to 300) moves from box 1 to box 2, the reverse drag moves back, and
		// a drag along y returns to the overview.
		Assert.Contains("popup: QuickBuy | camera: box_2", Run("drag 900 384 300 384 5", "frames 30", "screen"));
		Assert.Contains("popup: MinigameSelection | camera: box_1", Run("drag 300 384 900 384 5", "frames 30", "screen"));
		Assert.Contains("popup: none | camera: startCamera", Run("drag 500 200 500 700 5", "frames 40", "screen"));
		// The colliders that were off while focused are back on.
		Assert.True(Collider(0));
	}

	[Fact]
	public void StrokingGrowsWithTheFingerAndRewardsTheFinish()
	{
		Enter();
		string shown = Play("Stroke");
		Assert.Contains("camera: cam_stroke", shown);
		Assert.Contains("Drag your finger", shown);
		Assert.Contains("progressBar: 0%", shown);
		Assert.True(GameObject.Find("hitbox_body") != null && GameObject.Find("hitbox_legs") == null);
		// Starting the game queues the "stroke" animation on box 1's horse.
		Assert.Equal("stroke", GameObject.Find("box_1").GetComponentInChildren<AnimationQueue>().GetCurrentAnim().animName);
		GameObject brush = GameObject.FindObjectOfType<StrokeMinigame>().transform.Find("brush(Clone)").gameObject;
		// Raises the gesture events directly so the brush can be checked at drag begin and end.
		FingerGestures.RaiseDragBegin(0, Vector2.zero, Vector2.zero);
		Assert.True(brush.activeSelf); // shown while the finger strokes
		FingerGestures.RaiseDragEnd(0, Vector2.zero);
		Assert.False(brush.activeSelf);
		// The info picture must be closed before the drag counts.
		Assert.Contains("popup: InfoImage", Run("click InfoButton", "screen"));
		Assert.Contains("progressBar: 61%", Run("click CloseButton", "frames 5", Drag, "screen"));
		Assert.Contains("popup: Achievements", Run(Drag, "frames 5", "screen"));
		// Finishing sets a cooldown of about 60 seconds, and the range allows for time already
		// elapsed.
		Assert.InRange(Info(MinigameType.Stroke).cooldownSeconds, 59, 60);
		Assert.Equal(1, Info(MinigameType.Stroke).numPlayed);
		Assert.Equal(1, Save.achievementData.strokeGameCounts[(int)MinigameType.Stroke]);
		Assert.Equal(70f, Save.horses[1].energy);
		Assert.Equal(10, Save.GetXp());
		// The finish writes the save to disk, so its XML already holds the play count.
		Assert.Contains("<numPlayed>1</numPlayed>", File.ReadAllText(Path.Combine(saves, "savegame_0.xml")));
		Assert.Contains("popup: MinigameSelection | camera: box_1", Run("frames 40", "click CloseButton", "frames 40", "screen"));
	}

	[Fact]
	public void APonysGamesCountAsThePonys()
	{
		NewGame();
		// A pony now fills slot 2, so box 2 opens its games instead of the pony offer.
		HorseManager.AddHorse(HorseType.PremiumPony);
		Run("click house_stable", "frames 60", "click ContinueButton", "frames 10", "click box_2", "frames 30",
			"click StrokeButton", "frames 30", "click ContinueButton", "frames 5", Drag, Drag);
		// The pony's plays go to ponyAchievementData and leave the horse counters untouched.
		Assert.Equal(1, Save.ponyAchievementData.strokeGameCounts[(int)MinigameType.Stroke]);
		Assert.Equal(0, Save.achievementData.strokeGameCounts[(int)MinigameType.Stroke]);
	}

	[Fact]
	public void DragsOffTheHorseAddNothing()
	{
		Enter();
		Play("Stroke");
		// Drags at height 740 miss the horse, so two of them leave the bar at 0% and record no
		// play.
		Assert.Contains("progressBar: 0%", Run("drag 0 740 1024 740 5", "drag 0 740 1024 740 5", "screen"));
		Assert.Equal(0, Info(MinigameType.Stroke).numPlayed);
	}

	[Fact]
	public void BackStopsTheGameThenLeavesTheBoxThenTheStable()
	{
		Enter();
		// Escape 5 frames after the click, while the camera is still moving, goes straight back to
		// the overview.
		Run("click box_1", "frames 5", "key Escape", "frames 40"); // while gliding
		Assert.Contains("popup: none | camera: startCamera", Screen());
		Play("Stroke");
		// Escape mid-game abandons it, so numPlayed stays 0.
		Run(Drag, "key Escape", "frames 40");
		Assert.Contains("popup: MinigameSelection | camera: box_1", Screen());
		Assert.Equal(0, Info(MinigameType.Stroke).numPlayed);
		Assert.Contains("popup: none | camera: startCamera", Run("click BackToFarmButton", "frames 40", "screen"));
		Assert.True(Collider(1));
		// From the overview, BackToFarmButton leaves the stable, logs the placement and loads the
		// farm level.
		Run("click BackToFarmButton", "frames 40");
		Assert.True(Logged("placement stall_verlassen"));
		Assert.Equal("_lvl_farm", Game.level.name);
	}

	[Fact]
	public void BackIsBlockedWhileAnInfoPopupIsOpen()
	{
		Enter();
		// Escape with the first-play hint open is ignored and logged.
		Run("click box_1", "frames 30", "click StrokeButton", "frames 30", "key Escape", "frames 40");
		Assert.Contains("popup: InfoText | camera: cam_stroke", Screen());
		Assert.True(Logged("blocked OnBack"));
	}

	[Fact]
	public void CooldownsAndXpLockGamesAndCooldownsHoldWhilePaused()
	{
		Enter();
		// 10 XP unlocks Brush but not Wash, and the 3-second cooldown locks Stroke.
		Save.AddXp(10);
		Info(MinigameType.Stroke).cooldownSeconds = 3;
		string shown = Run("click box_1", "frames 30", "screen");
		Assert.True(Off(shown, "Stroke") && !Off(shown, "Brush") && Off(shown, "Wash"));
		Run("click ShopButton", "frames 5");
		float held = Info(MinigameType.Stroke).cooldownSeconds;
		// With the game paused, 40 frames leave the cooldown unchanged.
		Run("frames 40"); // the shop pauses the game
		Assert.Equal(held, Info(MinigameType.Stroke).cooldownSeconds);
		// After closing, 60 frames run the 3 seconds down to 0, so Stroke is enabled on the next
		// visit.
		Run("click CloseButton", "frames 60");
		Assert.Equal(0f, Info(MinigameType.Stroke).cooldownSeconds);
		Assert.False(Off(Run("key Escape", "frames 40", "click box_1", "frames 30", "screen"), "Stroke"));
	}

	[Fact]
	public void AFollowUpStartsAfterASecondWhereTheFirstGameEnded()
	{
		Enter();
		Save.AddXp(10);
		Play("Brush");
		Assert.False(ClickBehaviorZoomTo.isEnabled); // the setup got past the follow-up, which has no static model
		// After Brush, its follow-up Wash is pending: the camera parks at tempTarget and Wash has
		// not started yet.
		Assert.Contains("camera: tempTarget", Run(Drag, Drag, "frames 8", "click CloseButton", "screen")); // the camera stays put
		Assert.True(Logged("StrokeGameActive -> TempTarget"));
		Assert.False(Logged("minigame is active: Wash"));
		// About a second later Wash starts with its own hint on cam_stroke.
		Assert.Contains("popup: InfoText | camera: cam_stroke", Run("frames 20", "screen"));
		Assert.True(Logged("minigame is active: Wash"));
		Assert.Contains("popup: MinigameSelection | camera: box_1", Run("frames 6", "click ContinueButton", "frames 5", "key Escape", "frames 40", "screen"));
	}

	[Fact]
	public void BackBeforeTheFollowUpCancelsIt()
	{
		Enter();
		Save.AddXp(10);
		Play("Brush");
		// Escape during the one-second wait cancels the pending Wash.
		Run(Drag, Drag, "frames 8", "click CloseButton", "frames 10", "key Escape", "frames 60");
		Assert.Contains("popup: none | camera: startCamera", Screen());
		Assert.False(Logged("minigame is active: Wash"));
	}

	[Fact]
	public void AFollowUpOfTheSameGameIsSkipped()
	{
		Enter();
		Save.AddXp(10);
		((Stable)Game.level).strokePrefab.GetComponent<StrokeMinigame>().gameVariations[1].followUpType = MinigameType.Brush;
		Play("Brush");
		Assert.True(Logged("endless loop"));
		Assert.Contains("camera: box_1", Run(Drag, Drag, "frames 60", "screen"));
		// Only the Brush start is logged, so the self follow-up never ran.
		Assert.Single(Engine.log, line => line.Contains("minigame is active"));
	}

	[Fact]
	public void EnergyStopsAtItsMaximumWhoseMessageShowsOnce()
	{
		Enter();
		// 95 energy plus one game's gain passes the maximum, so the value is clamped.
		Save.horses[1].energy = 95;
		Play("Stroke");
		string shown = Run(Drag, Drag, "frames 40", "screen");
		Assert.Equal(Horse.MAX_ENERGY, Save.horses[1].energy);
		Assert.Contains("popup: InfoText | camera: box_1", shown); // the state holds while it is open
		Assert.Contains("full of energy", shown);
		Assert.Contains("popup: MinigameSelection", Run("click ContinueButton", "frames 10", "screen"));
		// Clears the cooldown so the same game can be replayed at once.
		Save.horses[1].minigames[(int)MinigameType.Stroke].cooldownSeconds = 0;
		Run("key Escape", "frames 40");
		Play("Stroke");
		// The full-energy message does not come back on the second finish.
		Assert.DoesNotContain("full of energy", Run(Drag, Drag, "frames 40", "screen"));
	}
}
