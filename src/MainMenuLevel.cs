/*
 * A level that opens the main menu after the base camera setup and fade-in start.
 */
using UnityEngine;

public class MainMenuLevel : Level
{
	protected override void Start()
	{
		base.Start();
		Game.GetMenuController().ShowMainMenu();
	}
}
