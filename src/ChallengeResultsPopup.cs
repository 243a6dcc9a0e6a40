/*
 * Builds the results view for a finished challenge by spawning a ChallengeSlot under the container
 * that shows the last result with delayed, sounded stars, hiding its energy icons, forcing the
 * ingame UI visible and refreshing it, and showing a random tip. BackToChallengeOverview ends the
 * ride through the level's RidingHall, and first shows a placement for the three freeride groups.
 */
using System;
using UnityEngine;

public class ChallengeResultsPopup : MonoBehaviour
{
    public ChallengeSlot slotPrefab;
    public Transform slotContainer;
    ChallengeSlot slot;
	public int numRandomTips = 4;

    public void SetChallenge(GateChallenge _challenge, int _index)
    {
        slot = (ChallengeSlot)Instantiate(slotPrefab);
        slot.transform.parent = slotContainer;

        // With showHighscore false the slot reports the last result and adds the last-time line
        // instead of hiding it.
        slot.showHighscore = false;
        slot.showStarsDelayedAndWithSound = true;
        slot.Setup(_challenge, _index);

        Utils.SetActiveRecursively(slot.energyBad.gameObject, false);
        Utils.SetActiveRecursively(slot.energyGood.gameObject, false);

        IngameUI ui = Game.GetMenuController().uiIngame.GetComponent<IngameUI>();
        Utils.SetActiveRecursively(ui.gameObject, true);
        ui.Update();

        InfoTextPopup infoTextPopup = GetComponentInChildren<InfoTextPopup>();
		// Random.Range with ints excludes the upper bound. With 4 tips, this picks TIP_1 to TIP_4.
		int rand = UnityEngine.Random.Range(1, numRandomTips + 1);
		infoTextPopup.Setup(Portrait.Riding, "TIP_" + rand);
    }

    public void BackToChallengeOverview(EventInfo _info)
    {
        RidingHall ridingHall = Game.level.GetComponent<RidingHall>();
        ChallengeGroup category = ridingHall.challengeGroup;
		if (category == ChallengeGroup.Freeride || category == ChallengeGroup.FreerideBeach || category == ChallengeGroup.FreerideWestern)
		{
			RenvefenUpsight.ShowPlacement ("ausritt_beendet");
		}

        ridingHall.OnEndRiding(null);
    }
}
