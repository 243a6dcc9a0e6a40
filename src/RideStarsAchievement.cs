/*
 * Counts the challenge records of the pony or non-pony set whose best result earns at least
 * numStars stars. The description's %s is replaced by challengeCount.
 */
using UnityEngine;

/// <summary>
/// Fulfilled when challengeCount challenges have a best ride of at least numStars stars.
/// </summary>
public class RideStarsAchievement : Achievement
{
	public bool pony;
	public int numStars = 3;
	public int challengeCount = 1;

	public override void Init()
	{
		nameLocaId = "AC_RIDE_STARS";
		descriptionLocaId = "ACD_RIDE_STARS";
	}

	protected virtual bool RequirementsMet(RidingChallengeInfo _info)
	{
		// Subclasses can override this test. For example, with numStars 3 and challengeCount 2,
		// two records must each have a best of three stars or more.
		return XP.CalculateStars(_info.best) >= numStars;
	}

	public override bool IsFulfilled()
	{
		RidingChallengeInfo[] infos = Game.GetSaveData().GetChallengeInfoArray(pony);
		int count = 0;
		for (int i = 0; i < infos.Length; i++)
		{
			if (RequirementsMet(infos[i]))
				count++;
		}
		return count >= challengeCount;
	}

	public override string GetDescription()
	{
		return LocaManager.GetString(descriptionLocaId).Replace("%s", challengeCount.ToString());
	}
}
