/*
 * Interior screen listing ride levels: on start it fades the music in, clears levelSelected and
 * turns off each in-app button whose product is not available. A click on a House icon loads its
 * level and fades the music out, and the static levelSelected flag blocks further loads after the
 * first click.
 */
using UnityEngine;

public class RideSelection : HouseInside
{
	public static bool levelSelected;

	protected override void Start()
	{
		base.Start();

		// play music of campfire
		MenuController mc = Game.GetMenuController();
		mc.musicTheme.FadeIn();

		levelSelected = false;

		UpdateButtons();

		FlurryHandler.LogEvent("enter_ride_selection");
	}

	public void OnIconClicked(EventInfo _info)
	{
		Debug.Log("clicked icon: " + _info.caller);

		House house = _info.caller.GetComponent<House>();
		if (house != null && !levelSelected)
		{
			Debug.Log("load level: " + house.levelName);
			levelSelected = true;
			Game.LoadLevel(house.levelName);

			MenuController mc = Game.GetMenuController();
			mc.musicTheme.FadeOut();
		}
	}

	void UpdateButtons()
	{
		InAppConnection[] inappButtons = GetComponentsInChildren<InAppConnection>();
		for (int i = 0; i < inappButtons.Length; i++)
		{
			UIButton button = inappButtons[i].GetComponent<UIButton>();

			bool isAvailable = Game.IsProductAvailable(inappButtons[i].inAppType);
			button.SetState (isAvailable ? ButtonState.Normal : ButtonState.Off);
		}
	}
}
