/*
 * Drives riding halls, the outdoor course and free rides through typed commands, and moves the
 * horse directly onto gates. It then checks gate results, stored ride records, the overview and
 * results popups, steering and camera switching. Enter brings a new game to a hall's challenge
 * overview, and Revisit leaves to the farm and comes back. Place moves the horse onto a gate with
 * an offset and a heading, then runs two frames so the gate can react. The properties look up the
 * live horse, the gates of the loaded level and the first slot's scroll, and Slots counts slots in
 * the screen text.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RidingTests : GameTest
{
	static RidingHorse Horse => Object.FindObjectOfType<RidingHorse>();
	static Gate[] Gates => Game.level.GetComponentsInChildren<Gate>();
	/// <summary>
	/// Reads the vertical offset of the first challenge slot in the open popup. It throws if no
	/// popup is open.
	/// </summary>
	static float Scroll => OpenPopup.GetComponentInChildren<ChallengeSlot>().GetComponent<UIElement>().offset.y;
	/// <summary>
	/// Counts markers by splitting on them: n markers give n + 1 pieces.
	/// </summary>
	static int Slots(string _shown) => _shown.Split("[ChallengeSlot(Clone)]").Length - 1;

	/// <summary>New game, into the house, past its hint to the overview.</summary>
	string Enter(string _house = "house_ridinghall")
	{
		NewGame();
		// Sixty frames let the house load and show its hint, and twenty more after Continue let
		// the overview appear.
		return Run("click " + _house, "frames 60", "click ContinueButton", "frames 20", "screen");
	}

	/// <summary>Back to the farm and into the house again.</summary>
	string Revisit(string _house) => Run("click BackToFarmButton", "frames 60", "click " + _house, "frames 60", "screen");

	/// <summary>Horse at gate _gate (+ _x, _z), heading _yaw, for two frames.</summary>
	void Place(int _gate, float _yaw, float _x = 0, float _z = 0)
	{
		// The offsets are in world X and Z around the gate, and the height stays the gate's.
		Horse.transform.position = Gates[_gate].transform.position + new Vector3(_x, 0, _z);
		Horse.transform.rotation = Quaternion.Euler(0, _yaw, 0);
		// Two frames give the gate time to react to the new pose before the assertions run.
		Run("frames 2");
	}

	[Fact]
	public void FirstVisitHintThenOverviewOfTheGroupAndOwnedPack()
	{
		NewGame();
		// Owning the pack before entering adds its slots. The first visit sets the seen flag and
		// shows the hint.
		Own(InAppType.ChallangePack);
		Assert.Contains("popup: InfoText", Run("click house_ridinghall", "frames 60", "screen"));
		Assert.Contains("text: Ride through the gates", Screen());
		Assert.True(Save.hasSeenRiding[(int)ChallengeGroup.Ridinghall]);
		string shown = Run("click ContinueButton", "frames 20", "screen");
		Assert.Contains("popup: ChallengeOverview", shown);
		// Four slots appear. Slot 2 is Off and shows its overview image, slots 1 and 3 show zero
		// times with different energy marks, and no slot has stars yet.
		Assert.Equal(4, Slots(shown));
		Assert.Contains("number: 1\n  time: 0:00.00\n  energyGood", shown);
		Assert.Contains("[ChallengeSlot(Clone)] Off\n  number: 2\n  [", shown);
		Assert.Contains("number: 3\n  time: 0:00.00\n  energyBad", shown);
		Assert.DoesNotContain("star1", shown);
		ChallengeSlot locked = OpenPopup.GetComponentsInChildren<ChallengeSlot>()[1];
		Assert.Same(RidingHall.GetChallenge(1).overviewImage, locked.overview.texture);
		Assert.True(locked.overview.gameObject.activeInHierarchy);

		// A second visit skips the hint and opens the overview directly.
		shown = Revisit("house_ridinghall");
		Assert.Contains("popup: ChallengeOverview", shown);
	}

	[Fact]
	public void ArrowAndScrollStayWithinAGroupAndResetOnAnother()
	{
		Own(InAppType.Outdoor);
		Enter();
		// The first slot is clicked so the hall remembers it, later shown as the arrow. The list
		// is then dragged down by 100 pixels.
		Run("click ChallengeSlot(Clone)", "click BackToFarmButton", "frames 5", "drag 500 300 500 400");
		float scroll = Scroll;
		Assert.True(scroll > 0);
		string shown = Revisit("house_ridinghall");
		Assert.Contains("arrow: >", shown);
		Assert.Equal(scroll, Scroll);

		// Another group shows no arrow and resets the scroll, and the scroll stays reset on the
		// next visit there.
		shown = Revisit("house_outdoor") + Run("click ContinueButton", "frames 20", "screen");
		Assert.DoesNotContain("arrow", shown);
		Assert.Equal(0, Scroll);
		Revisit("house_outdoor");
		Assert.Equal(0, Scroll);
	}

	[Fact]
	public void TooLittleEnergyShowsTheNoticeAndEqualEnergyStarts()
	{
		Enter();
		// A ride costs 10 energy. With 9.9 the notice appears, while exactly 10 starts the ride,
		// leaves 0 and arms every gate.
		HorseManager.GetHorse().energy = 9.9f;
		Assert.Contains("needs more energy", Run("click ChallengeSlot(Clone)", "frames 6", "screen"));
		Assert.Contains("popup: ChallengeOverview", Run("click ContinueButton", "frames 20", "screen"));

		HorseManager.GetHorse().energy = 10;
		Assert.Contains("popup: none", Run("click ChallengeSlot(Clone)", "screen"));
		Assert.Equal(0, HorseManager.GetHorse().energy);
		Assert.True(Gates.All(gate => gate.enabled));
	}

	[Fact]
	public void RideThroughTheGatesRecordsTheResultAndShowsIt()
	{
		Enter();
		string shown = Run("click ChallengeSlot(Clone)", "screen");
		Assert.Contains("energy: 40", shown);
		Assert.Contains("message: Ride through the gate", shown);
		// Starting puts the horse at the challenge's position and shows arrows only toward the
		// first gate.
		Assert.Equal(RidingHall.GetChallenge(0).transform.position, Horse.transform.position);
		Assert.True(Gates[0].arrowsToGate.activeSelf);
		Assert.False(Gates[1].arrowsToGate.activeSelf);

		// Three up-arrow presses make the horse pass both gates. Stars build up over time, with
		// the third star and the medal after another 60 frames.
		shown = Run("key UpArrow", "key UpArrow", "key UpArrow", "frames 60", "screen");
		Assert.Contains("popup: ChallengeResults", shown);
		Assert.Contains("star1", shown);
		Assert.DoesNotContain("star2", shown);
		shown = Run("frames 60", "screen");
		Assert.Contains("star3: *\n  medal: MEDAL", shown);
		Assert.Contains("text: Tip:", shown);
		Assert.True(Logged("play sound: GatePassed"));
		Assert.True(Logged("play sound: NailCollect02"));

		// The current horse's record shows one play with both gates correct, and that run is both
		// last and best. The horse's own gate count also rises by 2.
		RidingChallengeInfo info = Save.GetChallengeInfoForCurrentHorse(0);
		Assert.Equal(1, info.numPlayed);
		Assert.Equal(2, info.last.numCorrectGates);
		Assert.Same(info.last, info.best);
		Assert.Equal(2, HorseManager.GetCurrentHorseAchievementData().numCorrectGates);

		// Back returns to the overview, removes the gates and writes no line with that prefix for
		// this hall.
		Assert.Contains("[ChallengeSlot(Clone)]\n  number: 2", Run("click BackButton", "frames 20", "screen"));
		Assert.Empty(Gates);
		Assert.False(Logged("Upsight"));
	}

	[Fact]
	public void GatePassesInsideAtAnAllowedSpeedWithin90DegreesAndFailsOnLeaving()
	{
		Enter();
		Run("click ChallengeSlot(Clone)");
		// A horse 3.5 to the side is outside the gate, so the later move 10 behind it neither
		// passes nor fails the gate.
		Place(0, 0, 3.5f);
		Place(0, 0, 0, -10);
		Assert.False(Gates[0].passedCorrectly || Gates[0].passedWrong);

		// A horse 2.5 to the side is inside. Heading 180 is rejected for its angle and leaves the
		// gate open, while 80 is within 90 degrees and passes.
		Place(0, 180, 2.5f, 0.5f);
		Assert.False(Gates[0].passedCorrectly || Gates[0].passedWrong);
		Assert.True(Logged("GATE: angle is wrong"));
		Place(0, 80, 2.5f, 0.5f);
		Assert.True(Gates[0].passedCorrectly);

		// Facing backward inside gate 1 doesn't fail it yet. Leaving 10 forward without a pass
		// fails it and records one wrong gate.
		Place(1, 180);
		Assert.False(Gates[1].passedWrong);
		Place(1, 0, 0, 10);
		Assert.True(Logged("play sound: GateFailed"));
		Assert.Equal(1, Save.GetChallengeInfoForCurrentHorse(0).last.numWrongGates);
		string shown = Run("frames 100", "screen");
		// One wrong gate caps the result at two stars with no medal.
		Assert.Contains("star2", shown);
		Assert.DoesNotContain("star3", shown);
		Assert.DoesNotContain("MEDAL", shown);

		// Standing still in challenge 1's first gate doesn't pass it. After two up-arrow presses
		// the horse trots and passes.
		Save.UnlockChallenge(1);
		Run("click BackButton", "frames 20", "click ChallengeSlot(Clone)#2");
		Place(0, 0);
		Assert.False(Gates[0].passedCorrectly);
		Run("key UpArrow", "key UpArrow");
		Assert.Equal(WalkType.Trod, Horse.runMode.walkType);
		Assert.True(Gates[0].passedCorrectly);
	}

	[Fact]
	public void SlowerRideIsLastNotBestAndMissesTheMedal()
	{
		Enter();
		Run("click ChallengeSlot(Clone)");
		// Placing the horse through both gates finishes the first ride almost at once, which gives
		// a fast best.
		Place(0, 0);
		Place(1, 0);
		RidingResult first = Save.GetChallengeInfoForCurrentHorse(0).best;
		Run("frames 6", "click BackButton", "frames 20", "click ChallengeSlot(Clone)");
		Place(0, 0);
		// Waiting pushes the second lap time above 20. That run becomes last but not best, earns
		// three stars without the medal and shows its time in red.
		Run("frames 400");
		Place(1, 0);
		string shown = Run("frames 100", "screen");
		Assert.Contains("star3", shown);
		Assert.DoesNotContain("MEDAL", shown);
		RidingChallengeInfo info = Save.GetChallengeInfoForCurrentHorse(0);
		Assert.Same(first, info.best);
		Assert.True(info.last.laptime > 20);
		Assert.Equal(Color.red, OpenPopup.GetComponentInChildren<ChallengeSlot>().lastTimeText.fontColor);
		Assert.Equal(2, info.numPlayed);
	}

	[Fact]
	public void SteeringFollowsTiltAndArrowsAndLandscapeRightInvertsTheTilt()
	{
		Enter();
		// Positive tilt turns the horse toward +X, and the left arrow turns it toward -X.
		Run("click ChallengeSlot(Clone)", "tilt 0.5", "frames 5");
		Assert.True(Horse.transform.forward.x > 0);
		Run("tilt 0", "hold LeftArrow", "frames 10", "release LeftArrow");
		Assert.True(Horse.transform.forward.x < 0);

		UnityEngine.Screen.orientation = ScreenOrientation.LandscapeRight;
		// Running the private orientation fix after switching to LandscapeRight inverts the tilt.
		// The static multiplier is set back to 1 in finally so it doesn't carry into later tests.
		typeof(Game).GetMethod("FixOrientation", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		try
		{
			Horse.transform.rotation = Quaternion.identity;
			Run("tilt 0.5", "frames 5");
			Assert.True(Horse.transform.forward.x < 0);
		}
		finally
		{
			AccelerometerAxis.bugfixMultiplier = 1;
		}
	}

	[Fact]
	public void CameraButtonCyclesTheCamerasWithTheRiderOnlyOnTheSecond()
	{
		Enter();
		Camera[] cams = Object.FindObjectOfType<CameraSwitch>().cameras;
		// Each press moves to the next of three cameras and wraps, for example from 2 to 0. The
		// rider shows only while camera 1 is active.
		for (int i = 0; i < 3; i++)
		{
			int before = System.Array.FindIndex(cams, cam => cam.gameObject.activeSelf);
			Run("click CameraButton");
			int now = System.Array.FindIndex(cams, cam => cam.gameObject.activeSelf);
			Assert.Equal((before + 1) % 3, now);
			Assert.Equal(now == 1, Horse.rider.activeSelf);
		}
	}

	[Fact]
	public void RideSelectionLoadsAnOwnedFreeRideOnceAndLocksTheRest()
	{
		NewGame();
		Own(InAppType.Freeride);
		// With only free ride owned, its icon is on and the pony icon is Off. Clicking the locked
		// icon leaves the selection level loaded.
		string shown = Run("click house_rideselection", "frames 60", "screen");
		Assert.Contains("level: _lvl_rideselection", shown);
		Assert.Contains("[FreerideIcon]\n", shown);
		Assert.Contains("[PonyRideIcon] Off", shown);
		Run("click PonyRideIcon", "frames 5");
		Assert.Equal(Game.level, Object.FindObjectOfType<RideSelection>());

		// A double click must load the free-ride level only once.
		Run("click FreerideIcon", "click FreerideIcon", "frames 40");
		Assert.Single(Engine.log, line => line == "loading level: _lvl_freeride");
		Assert.Equal(ChallengeGroup.Freeride, ((RidingHall)Game.level).challengeGroup);
		shown = Run("click ContinueButton", "frames 20", "screen");
		Assert.Equal(1, Slots(shown));

		Run("click ChallengeSlot(Clone)");
		Place(0, 0);
		Place(1, 0);
		Run("frames 6", "click BackButton", "frames 20");
		// Going back after a finished free ride writes the placement line.
		Assert.True(Logged("Upsight: placement ausritt_beendet"));

		Run("click BackToFarmButton", "frames 60", "click FreerideIcon", "frames 40");
		Assert.IsType<RidingHall>(Game.level);
	}

	[Fact]
	public void BackFromAFreeRideLeadsToTheRideSelectionAndOnToTheFarm()
	{
		NewGame();
		Own(InAppType.Freeride);
		Run("click house_rideselection", "frames 60", "click FreerideIcon", "frames 40", "click ContinueButton", "frames 20");
		// Back from a free ride leads first to the selection, and a second back reaches the farm.
		Assert.Contains("level: _lvl_rideselection", Run("click BackToFarmButton", "frames 60", "screen"));
		Assert.Contains("level: _lvl_farm", Run("click BackToFarmButton", "frames 60", "screen"));
	}

	[Fact]
	public void OutdoorIsAnOutdoorHallAndNoStarUnlocksNothing()
	{
		Own(InAppType.Outdoor);
		Own(InAppType.ChallangePack);
		NewGame();
		Assert.Contains("text: Ride the course outside", Run("click house_outdoor", "frames 60", "screen"));
		string shown = Run("click ContinueButton", "frames 20", "screen");
		Assert.Equal(ChallengeGroup.Outdoor, ((RidingHall)Game.level).challengeGroup);
		Assert.Equal(2, Slots(shown));
		// The pack's slot in the outdoor group is locked.
		Assert.Contains("[ChallengeSlot(Clone)] Off", shown);

		Run("click ChallengeSlot(Clone)");
		Assert.Contains("message: Walk through the gate", Screen());
		// Each gate is entered and then left 4 forward while facing it, and in this course all
		// three count as wrong.
		for (int i = 0; i < 3; i++)
		{
			Place(i, 0);
			Place(i, 0, 0, 4);
		}
		Assert.Equal(3, Save.GetChallengeInfoForCurrentHorse(3).last.numWrongGates);
		shown = Run("frames 100", "click BackButton", "frames 20", "screen");
		// With every gate wrong, no star is earned and the locked slot stays Off.
		Assert.DoesNotContain("star1", shown);
		Assert.Contains("[ChallengeSlot(Clone)] Off", shown);
	}

	[Fact]
	public void BackFromTheOverviewReturnsToTheFarm()
	{
		Enter();
		string shown = Run("click BackToFarmButton", "frames 60", "screen");
		// Back from the overview goes to the farm with no popup open.
		Assert.Contains("level: _lvl_farm | popup: none", shown);
	}
}
