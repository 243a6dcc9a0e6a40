using UnityEngine;



//have to use different numbers for the savegame

public enum HorseType
{
	None = 0,
	BigBrownHorse,
	UNUSED_PinkHorse_TEST, // removed for PC
	UNUSED_BigBrownHorse_TEST,
	BigWhiteHorse,
	PremiumPony, 
	COUNT
}
