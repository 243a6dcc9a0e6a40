/*
 * Fills one list entry for a gate challenge from the current horse's save data: its number,
 * overview image, button state, energy icons, time, stars and medal. Setup stores the challenge
 * and index and then calls Populate. showHighscore chooses between the best result and the last
 * result with a last-time line, and showStarsDelayedAndWithSound makes the star coroutine wait one
 * second per step and play sounds. Locked challenges keep only the number and the image visible.
 */
using System.Collections;
using UnityEngine;

public class ChallengeSlot : ScrollableListElement
{
    public UITextField numberText;
    public UITextField timeText;
    public UIElement medal;
    public UIElement energyGood;
    public UIElement energyBad;
    public UITexture overview;
	public UITextField lastTimeText;
	public UIElement arrow;
    public bool showHighscore = true;
    public bool showStarsDelayedAndWithSound;
    public UIElement timeIcon;

    GateChallenge challenge;
    public int index;

    public void Setup(GateChallenge _challenge, int _index)
    {
        challenge = _challenge;
        index = _index;
        Populate();
    }

    public override void Populate()
    {
        SaveData saveData = Game.GetSaveData();
        RidingChallengeInfo info = saveData.GetChallengeInfoForCurrentHorse(challenge.id);

        numberText.SetText((index + 1).ToString());

        overview.texture = challenge.overviewImage;

        bool isLocked = IsLocked();
        UIButton uiButton = GetComponent<UIButton>();
        uiButton.SetState(isLocked ? ButtonState.Off : ButtonState.Normal);

        // This branch is only taken while the object is active in the hierarchy; the recursive
        // hide is followed by re-enabling the root, number and image, so only those stay visible.
        if ( isLocked && gameObject.activeInHierarchy )
        {
            Utils.SetActiveRecursively(gameObject, false);
            gameObject.SetActive(true);
            numberText.gameObject.SetActive(true);
            overview.gameObject.SetActive(true);
            return;
        }

        bool hasEnoughEnergy = HorseManager.GetHorse().energy >= challenge.energyCost;
        energyGood.gameObject.SetActive(hasEnoughEnergy);
        energyBad.gameObject.SetActive(!hasEnoughEnergy);

        // The arrow marks the entry last chosen from the overview, and only in highscore mode; for
        // example, a lastChallengeIndex of 2 keeps the arrow on the third entry.
        int activeSlot = ChallengeOverviewPopup.lastChallengeIndex;
        if (index != activeSlot || !showHighscore)
        {
            Utils.SetActiveRecursively(arrow.gameObject, false);
        }

        // StartCoroutine inside ShowResult needs an active object, so the current activity is
        // saved and restored around the call.
        bool tmp = gameObject.activeInHierarchy;
        gameObject.SetActive (true);

        ShowResult(info);
        
        gameObject.SetActive(tmp);
    }

    bool IsLocked()
    {
        SaveData saveData = Game.GetSaveData();
        bool unlocked = saveData.IsChallengeUnlocked(challenge);
        return !unlocked;
    }

    public override void SetOffset(Vector2 _offset)
    {
        GetComponent<UIElement>().offset = _offset;
    }

    void ShowResult(RidingChallengeInfo _info)
    {
        // The stars and medal follow the chosen result, but the displayed time always starts from
        // the best lap time.
        RidingResult result = showHighscore ? _info.best : _info.last;
        float time = _info.best.laptime;

        // no challenge was completed yet
        if (time > 100000)
        {
            time = 0f;
        }

        // if we show slot in freeride mode, limit the score to the target
        if (!showHighscore && time > challenge.targetTimeSeconds)
        {
            // In last-result mode the time is capped; for example, a best of 75 s against a 60 s
            // target is shown as 60 s.
            time = challenge.targetTimeSeconds;
        }

        timeText.SetText(Utils.GetFormattedTime(time));

        float sndDelay = showStarsDelayedAndWithSound ? 1f : 0f;
        StartCoroutine(ShowStarsAndMedal(result, sndDelay));

        if (showHighscore)
        {
            Utils.SetActiveRecursively(lastTimeText.gameObject, false);
            Utils.SetActiveRecursively(timeIcon.gameObject, false);
        }
        else
        {
            ShowLastTime();
        }
    }

	void ShowLastTime()
	{
		Utils.SetActiveRecursively(lastTimeText.gameObject, true);

		SaveData saveData = Game.GetSaveData();
		RidingChallengeInfo info = saveData.GetChallengeInfoForCurrentHorse(challenge.id);

		float timeLast = info.last.laptime;

		// no challenge was completed yet
		if (timeLast > 100000)
		{
			timeLast = 0f;
		}

		lastTimeText.SetText(Utils.GetFormattedTime(timeLast));

		// This compares the raw lap times, so an uncompleted last run above 100000 against a
		// completed best also turns red.
		if (info.last.laptime > info.best.laptime)
		{
			// last time is worse than the best time
			lastTimeText.fontColor = Color.red;
		}
	}

    /// <summary>
    /// Hides the children star1 to star3 and the medal, then reveals as many stars as
    /// XP.CalculateStars returns and the medal if XP.HasMedal holds. With a positive delay, each of
    /// the four steps waits that long and sounds play only for items that are shown.
    /// </summary>
    IEnumerator ShowStarsAndMedal(RidingResult _result, float _delay)
    {
        // hide stars and medal for now
        for (int i = 1; i <= 3; i++)
        {
            Transform star = transform.Find("star" + i);
            star.gameObject.SetActive(false);
        }
        medal.gameObject.SetActive(false);

        // show stars
        int stars = XP.CalculateStars(_result);
        for (int i = 1; i <= 3; i++)
        {
            if (_delay > 0)
            {
                yield return new WaitForSeconds(_delay);
            }

            Transform star = transform.Find("star" + i);
            if (i <= stars)
            {
                star.gameObject.SetActive(true);

                if (_delay > 0)
                {
                    SoundPlayer.Instance.Play(ESound.OpenWheelchair);
                }
            }
        }

        // show medal
        if (_delay > 0)
        {
            yield return new WaitForSeconds(_delay);
        }
        bool hasMedal = XP.HasMedal(_result, challenge);
        if (hasMedal)
        {
            medal.gameObject.SetActive(true);

            if (_delay > 0)
            {
                SoundPlayer.Instance.Play(ESound.NailCollect02);
            }
        }
    }
}
