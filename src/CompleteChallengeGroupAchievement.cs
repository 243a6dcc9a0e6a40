/*
 * Star achievement limited to one challenge group: challenges outside challengeGroup fail at once,
 * and the rest go through the inherited star check.
 */
using UnityEngine;

public class CompleteChallengeGroupAchievement : RideStarsAchievement
{
	public ChallengeGroup challengeGroup;

	public string locaName = "AC_OUTDOOR_COMPLETE";
	public string locaDescr = "ACD_OUTDOOR_COMPLETE";

	public override void Init()
	{
		nameLocaId = locaName;
		descriptionLocaId = locaDescr;
	}

	protected override bool RequirementsMet(RidingChallengeInfo _info)
	{
		// The group is read from the challenge that RidingHall finds by the info's id, not from
		// the info itself.
		if (RidingHall.GetChallenge(_info.id).challengeGroup != challengeGroup)
			return false;

		return base.RequirementsMet(_info);
	}
}
