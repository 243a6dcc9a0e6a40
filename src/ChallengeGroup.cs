using UnityEngine;


// skipped eventriding (-> no eventride savegame key necessary)	
public enum ChallengeGroup
{
	Ridinghall,
	Outdoor,
	Freeride,
	ChallengePack,
	FreerideBeach, // not used (?) anymore
	FreerideWestern, // not used (?) anymore
	
	COUNT
}
