using UnityEngine;

/*
   stuff that is mainly on portrait mode. do not confuse orientation mode, we are lanscape mode in the game.
*/
public enum Portrait
{
	None,
	Stable,
	Riding, // horse selection with profile on left
	SaddleHouse,
	Farm
}
