/*
 * Achievement that counts the horse or pony challenges played at least rideCount times and is
 * fulfilled once that count reaches challengeCount.
 */
using UnityEngine;

public class RideCountAchievement : Achievement
{
	public bool pony;
	public int rideCount = 20;
	public int challengeCount = 1;

	public override void Init()
	{
		// Example: rideCount 20 gives "AC_RIDE_20".
		nameLocaId = "AC_RIDE_" + rideCount;
		descriptionLocaId = "ACD_RIDE_" + rideCount;

		if (pony)
		{
			nameLocaId += "_PONY";
			descriptionLocaId += "_PONY";
		}
	}

	public override bool IsFulfilled()
	{
		SaveData saveData = Game.GetSaveData();
		RidingChallengeInfo[] infos = saveData.GetChallengeInfoArray(pony);

		int numChallenges = 0;

		// calculate number of challenges with enough rides
		for (int i = 0; i < infos.Length; ++i)
		{
			int numPlayed = infos[i].numPlayed;
			// Example: with rideCount 20, challenges played 25, 20 and 3 times give 2.
			if (numPlayed >= rideCount)
				numChallenges ++;
		}

		return numChallenges >= challengeCount;
	}

	public override string GetDescription()
	{
		string text = LocaManager.GetString(descriptionLocaId);
		// The description shows challengeCount, while the name carries rideCount.
		return text.Replace("%s", challengeCount.ToString());
	}
}
