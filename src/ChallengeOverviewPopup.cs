using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Challenge list for the current riding hall's group. In the home riding hall it also lists the challenge pack
/// once that pack has been bought.
/// </summary>
public class ChallengeOverviewPopup : ScrollableList
{
	/// <summary>
	/// Index of the last started slot. It drives the arrow in ChallengeSlot and is reset to -1 when
	/// the group changes.
	/// </summary>
	public static int lastChallengeIndex = -1;

    static ChallengeGroup lastChallengeGroup;
    RidingHall ridingHall;

    public ScrollableListElement elementPrefab;

    protected override void Awake()
    {
        ridingHall = Game.level.GetComponent<RidingHall>();

        // the done checkmarks should only be visiable if we are in the same category as last time
        // if we switch the category, we need to scroll back to the top
        if (lastChallengeGroup != ridingHall.challengeGroup)
        {
            ResetScrolling();
            lastChallengeIndex = -1;
        }
        else
        {
            // The base Awake runs only when the group is unchanged. A different group resets
            // scrolling instead.
            base.Awake();
        }

        // Must come after the comparison above, or the group would always look unchanged.
        lastChallengeGroup = ridingHall.challengeGroup;
    }

    protected void Start()
    {
        CreateButtons();
    }

    void CreateButtons()
    {
        List<GateChallenge> challenges = new List<GateChallenge>();

        int numChallenges = RidingHall.GetNumChallenges();
        for (int i = 0; i < numChallenges; i++)
        {
            GateChallenge challenge = RidingHall.GetChallenge(i);
            if (ridingHall.challengeGroup == challenge.challengeGroup || IsChallengePack(challenge) )
            {
                challenges.Add(challenge);
            }
        }


        // Slot indices count only the filtered challenges. The event carries the challenge id,
        // which is what GetChallenge is called with.
        for (int i = 0; i < challenges.Count; i++)
        {
            ChallengeSlot slot = (ChallengeSlot)AddElement(elementPrefab);
            slot.Setup(challenges[i], i);

            EventListener eventListener = slot.GetComponent<EventListener>();
            eventListener.target = gameObject;
            eventListener.callback = "OnChallangeSelected";
            eventListener.userData.intData = challenges[i].id;
        }
    }

    bool IsChallengePack( GateChallenge _challenge )
    {
        return ridingHall.challengeGroup == ChallengeGroup.Ridinghall
                && _challenge.challengeGroup == ChallengeGroup.ChallengePack
                && Game.IsProductAvailable(InAppType.ChallangePack);
    }

    void OnChallangeSelected(EventInfo _info)
    {
        int challengeId = _info.caller.userData.intData;
        if (!HasEnoughEnergy(challengeId))
        {
            Debug.LogWarning("not allowed to start");

            string msg = LocaManager.GetString("LESS_ENERGY");
            // The notice calls ShowChallengeOverview on the hall, so the list comes back.
            Game.GetMenuController().Notify(msg, ridingHall.gameObject, "ShowChallengeOverview");
            return;
        }

        lastChallengeIndex = _info.caller.GetComponent<ChallengeSlot>().index;

        MenuController.ClosePopup();
        ridingHall.StartChallenge(challengeId);
    }

    /// <summary>
    /// Equal energy is enough. Example: energy 10 with a cost of 10 is allowed.
    /// </summary>
    bool HasEnoughEnergy(int _challengeId)
    {
        GateChallenge challenge = RidingHall.GetChallenge(_challengeId);
        float energy = HorseManager.GetHorse().energy;

        bool allow = energy >= challenge.energyCost;

        return allow;
    }
}
