/*
 * Runs a riding level. On start it shows a one-time hint for the group, then the challenge
 * overview. StartChallenge places a copy of a challenge under the level and puts the horse at its
 * start. Update watches the gates, plays their sounds and moves the arrows forward. When no gate
 * is left undecided, the result is scored, saved and shown.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// A riding level: shows its group's challenges and runs one course copy at a time against the clock.
/// </summary>
public class RidingHall : HouseInside
{
	public ChallengeGroup challengeGroup;
	public RidingHorse horse;
	public UITextField messageText;

	/// <summary>
	/// Shared by every riding hall. Each challenge's id is its index under the "challenges" object,
	/// inactive ones included, so that order sets ids and which challenge id+1 unlocks.
	/// </summary>
	static GateChallenge[] challenges;

	GateChallenge challenge;
	GameObject course;
	Gate[] gates;
	bool[] decided;
	float startTime;

	public static void FindChallenges()
	{
		challenges = GameObject.Find("challenges").GetComponentsInChildren<GateChallenge>(true);
		for (int i = 0; i < challenges.Length; i++)
		{
			challenges[i].id = i;
		}
	}

	public static int GetNumChallenges()
	{
		return challenges.Length;
	}

	public static GateChallenge GetChallenge(int _id)
	{
		return challenges[_id];
	}

	protected override void Start()
	{
		base.Start();

		SaveData saveData = Game.GetSaveData();
		// The flag is set as the hint opens, so it appears once per group. The coroutine waits for
		// that popup to close before opening the overview.
		if (!saveData.hasSeenRiding[(int)challengeGroup])
		{
			saveData.hasSeenRiding[(int)challengeGroup] = true;
			InfoTextPopup.ShowPopup().Setup(Portrait.Riding, "RIDING_HINT_" + challengeGroup.ToString().ToUpper());
			StartCoroutine(ShowChallengeOverviewAfterHint());
		}
		else
		{
			ShowChallengeOverview(null);
		}
	}

	IEnumerator ShowChallengeOverviewAfterHint()
	{
		while (Game.GetMenuController().GetPopup() != null)
		{
			yield return null;
		}
		ShowChallengeOverview(null);
	}

	public void ShowChallengeOverview(EventInfo _info)
	{
		Game.GetMenuController().ShowPopup(PopupType.ChallengeOverview, PopupBehavior.ReopenIfAlreadyPresent);
	}

	public void StartChallenge(int _id)
	{
		challenge = GetChallenge(_id);
		// Energy is paid when the ride starts, clamped at 0 by Horse.energy, and saved at once.
		HorseManager.GetHorse().energy -= challenge.energyCost;
		Game.Save();

		// The copy sits under the level, so leaving the level removes it too.
		course = (GameObject)Instantiate(challenge.gameObject);
		course.transform.parent = transform;
		course.SetActive(true);

		horse.transform.position = course.transform.position;
		horse.transform.rotation = course.transform.rotation;
		horse.SetRunMode(0);
		horse.riding = true;

		gates = course.GetComponentsInChildren<Gate>(true);
		decided = new bool[gates.Length];
		foreach (Gate gate in gates)
		{
			gate.enabled = true;
		}
		startTime = Time.time;
		ShowNextGate();
	}

	protected void Update()
	{
		if (course == null || !horse.riding)
		{
			return;
		}

		bool changed = false;
		for (int i = 0; i < gates.Length; i++)
		{
			if (!decided[i] && (gates[i].passedCorrectly || gates[i].passedWrong))
			{
				decided[i] = true;
				changed = true;
				SoundPlayer.Instance.Play(gates[i].passedCorrectly ? gates[i].soundPassedGate : gates[i].soundFailedGate);
			}
		}

		if (changed)
		{
			ShowNextGate();
		}
	}

	/// <summary>
	/// Arrows and message point at the first undecided gate; with none left the ride is over.
	/// </summary>
	void ShowNextGate()
	{
		// IndexOf finds the first false entry. Gates may be decided out of order, but the arrows
		// mark the lowest undecided one. A result of -1 hides every arrow and ends the ride.
		int next = System.Array.IndexOf(decided, false);
		for (int i = 0; i < gates.Length; i++)
		{
			gates[i].SetArrowsVisible(i == next);
		}

		if (next < 0)
		{
			messageText.SetText("");
			FinishChallenge();
			return;
		}
		messageText.SetLocalizedText(gates[next].messageLocaId);
	}

	void FinishChallenge()
	{
		horse.riding = false;

		RidingResult result = new RidingResult();
		result.laptime = Time.time - startTime;
		// All gates are decided by now, so any gate not passed correctly counts as wrong.
		foreach (Gate gate in gates)
		{
			if (gate.passedCorrectly)
			{
				result.numCorrectGates++;
			}
			else
			{
				result.numWrongGates++;
			}
		}

		SaveData saveData = Game.GetSaveData();
		RidingChallengeInfo info = saveData.GetChallengeInfoForCurrentHorse(challenge.id);
		info.numPlayed++;
		info.last = result;

		// More stars win; with equal stars the faster lap wins.
		int stars = XP.CalculateStars(result);
		int bestStars = XP.CalculateStars(info.best);
		// For example, a 3-star run of 40 s replaces a 3-star best of 45 s, but a 2-star run never
		// replaces a 3-star best.
		if (stars > bestStars || (stars == bestStars && result.laptime < info.best.laptime))
		{
			info.best = result;
		}

		HorseManager.GetCurrentHorseAchievementData().numCorrectGates += result.numCorrectGates;
		if (stars >= 1)
		{
			saveData.UnlockChallenge(challenge.id + 1);
		}
		AchievementSystem.GetInstance().UpdateAchievements();
		Game.Save();

		MenuController mc = Game.GetMenuController();
		mc.ShowPopup(PopupType.ChallengeResults, PopupBehavior.ReopenIfAlreadyPresent);
		mc.GetPopup().GetComponent<ChallengeResultsPopup>().SetChallenge(challenge, ChallengeOverviewPopup.lastChallengeIndex);
	}

	public void OnEndRiding(EventInfo _info)
	{
		Destroy(course);
		course = null;
		horse.riding = false;
		messageText.SetText("");
		MenuController.ClosePopup();
		ShowChallengeOverview(null);
	}

	/// <summary>
	/// From the overview, or with no course running, back to the farm (from a free ride to the ride
	/// selection); during a ride (results included) back to the overview.
	/// </summary>
	public override void OnBack()
	{
		Popup popup = Game.GetMenuController().GetPopup();
		// course is null before any start and after OnEndRiding. Back then leaves the level, and
		// the three free-ride groups go to the free-ride selection instead of the farm.
		if (course == null || (popup != null && popup.type == PopupType.ChallengeOverview))
		{
			if (challengeGroup == ChallengeGroup.Freeride || challengeGroup == ChallengeGroup.FreerideBeach || challengeGroup == ChallengeGroup.FreerideWestern)
			{
				Game.ShowFreerideSelection();
				return;
			}
			base.OnBack();
		}
		else
		{
			OnEndRiding(null);
		}
	}
}
