using UnityEngine;


// IMPORTANT: do NOT rearrange/insert minigames within the sequence, because the (old) identifiers are saved in the savegame!!
public enum MinigameType
{
	Groom, // name is obsolete and from old implementation
	Card,
	Comb,
	Brush,
	Wash,
	Water,
	ScratchFeet,
	FatFeet,
	Feed,
	Drink,
	Clean, // = Wipe
	Stroke,
	Clean2, // = Wipe2 = Wash2
	ScratchFeet2,
	ScratchFeet3,
	ScratchFeet4,
	FatFeet2,
	FatFeet3,
	FatFeet4,
	
	COUNT
}
