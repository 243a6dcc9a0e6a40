/*
 * Drives the farm scene through text commands handed to Run ("click", "frames", "drag", "key",
 * "screen") and checks the screen text it returns, lines in Engine.log and fields of Save. Most
 * tests start with NewGame and set ownership or save flags before visiting a house. Visit and
 * ReenterFarm bundle the command sequences for entering a house and for returning to the overview.
 * Each check reads the state after the frames just run, so adding or removing frames changes what
 * a test sees.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FarmTests : GameTest
{
	static AudioSource Audio(string _name)
	{
		// GetComponent is called straight on the lookup result, so a missing object makes the test
		// throw rather than fail an assertion.
		return Host.FindActive(_name).GetComponent<AudioSource>();
	}

	/// <summary>Clicks the house and lets the camera glide there (and a level load).</summary>
	string Visit(string _house)
	{
		// The screen is dumped only after the 30 frames, so callers see where the visit ended
		// (house level, farm popup or farm), not the glide itself.
		return Run("click " + _house, "frames 30", "screen");
	}

	/// <summary>Leaves the farm and comes back, so the farm checks its messages again.</summary>
	void ReenterFarm()
	{
		Game.ShowFarmOverview();
		Run("frames 20");
	}

	[Fact]
	public void ArrivingOnTheFarmFadesInShowsUiWelcomeMusicAndAtmosphere()
	{
		// The fade starts at 1.00 two frames in, must have dropped to 0.90 by the next dump, and
		// is gone after eight more frames.
		Assert.Contains("level: _lvl_farm | popup: InfoText | camera: startCamera | fade: 1.00", Run("click PlayButton", "frames 2", "screen"));
		Assert.Contains("fade: 0.90", Screen());
		string shown = Run("frames 8", "screen");
		Assert.DoesNotContain("fade:", shown);
		Assert.Contains("money: 0\n  level: 0\n  energy: 50", shown);
		Assert.Contains("text: Welcome to your horse farm!", shown);
		Assert.True(Audio("atmo").isPlaying);
		Assert.NotNull(Host.FindActive("lock"));

		Assert.Contains("popup: none", Run("click ContinueButton", "frames 5", "screen"));
	}

	[Fact]
	public void MessagesAreQueuedOnceAndShownOneAfterAnother()
	{
		NewGame();
		Own(InAppType.Pony);
		Save.AddMoney(5);
		Save.hasPurchasedDecoItem = true;
		// Cutting the list to one horse sets up FREE_HORSE_ENABLED; after re-entering, the check
		// below expects three horses.
		Save.horses = new[] { Save.horses[0] };
		ReenterFarm();

		Assert.True(Logged("ShowMessagePopups: [SADDLEHOUSE_SHOP_MSG, SADDLEHOUSE_UNLOCK_MSG, FREE_HORSE_ENABLED]"));
		Assert.True(Save.saddleHouseUnlocked);
		Assert.Null(Host.FindActive("lock"));
		Assert.Equal(new[] { HorseType.BigBrownHorse, HorseType.BigWhiteHorse, HorseType.PremiumPony }, Save.horses.Select(h => h.horseType));
		// The popups come in the order they were queued, and each Continue click brings up the
		// next one.
		foreach (string text in new[] { "You earned horseshoes!", "The saddle house is open now.", "A new horse is waiting" })
		{
			Assert.Contains("text: " + text, Screen());
			Run("click ContinueButton", "frames 3");
		}
		Assert.Contains("popup: none", Screen());

		// The log is cleared so that Logged only sees the second re-entry; an empty queue and an
		// unchanged horse count show the messages are not raised again.
		Engine.log.Clear();
		ReenterFarm();
		Assert.True(Logged("ShowMessagePopups: []"));
		Assert.Equal(3, Save.horses.Length);
	}

	[Fact]
	public void ClickingAHouseGlidesThereFadingAndEntersIt()
	{
		NewGame();
		string shown = Run("click house_stable", "frames 5", "screen");
		// "fade: 0." matches any partial fade value during the glide.
		Assert.Contains("camera: house_stable | fade: 0.", shown);
		Assert.Contains("level: _lvl_stable", Run("frames 30", "screen"));
		Assert.True(Logged("music theme fade out"));
	}

	[Fact]
	public void HouseRules()
	{
		NewGame();
		Assert.Contains("level: _lvl_ridinghall", Visit("house_ridinghall"));
		ReenterFarm();

		Own(InAppType.Outdoor);
		Assert.Contains("level: _lvl_outdoor", Visit("house_outdoor"));
		ReenterFarm();

		Own(InAppType.Pony);
		Assert.Contains("level: _lvl_rideselection", Visit("house_rideselection"));
		ReenterFarm();

		string shown = Visit("house_saddlehouse");
		// A closed saddle house leaves the player on the farm with a Notify popup and returns the
		// camera to startCamera.
		Assert.Contains("level: _lvl_farm | popup: Notify | camera: startCamera", shown);
		Assert.Contains("text: The saddle house is still closed.", shown);
		Run("click ContinueButton", "frames 3");
		Save.saddleHouseUnlocked = true;
		Assert.Contains("level: _lvl_saddlehouse", Visit("house_saddlehouse"));
		ReenterFarm();

		// With an empty level name, the visit ends back on the farm with no popup, and the house
		// logs the problem.
		Host.FindActive("house_stable").GetComponent<House>().levelName = "";
		Assert.Contains("level: _lvl_farm | popup: none | camera: startCamera", Visit("house_stable"));
		Assert.True(Logged("this house has no level assigned"));
	}

	[Fact]
	public void PremiumHouseNotOwnedOffersQuickBuy()
	{
		NewGame();
		string shown = Visit("house_rideselection");
		Assert.Contains("level: _lvl_farm | popup: QuickBuy | camera: house_rideselection", shown);
		Assert.Contains("[BuyButton: 0.99]\n  DescriptionText: Ride freely through the countryside.", shown);
		StoreItemComponent item = GameObject.FindObjectOfType<ItemStore>().FindProduct("com.horsefarm.freeride");
		// Assert.Same requires the popup to show the product's own texture object, not an equal
		// copy.
		Assert.Same(item.Icon, Host.FindActive("Icon").GetComponent<UITexture>().texture);

		Assert.Contains("level: _lvl_farm | popup: none | camera: startCamera", Run("click BackButton", "frames 30", "screen"));
	}

	[Fact]
	public void QuickBuyUnpaidRestoresPriceAndTriesRestore()
	{
		NewGame();
		Visit("house_outdoor");
		// the host's click runs a frame, in which the store answers: click without it, look without one
		Engine.Click(Host.FindActive("BuyButton"));
		// While the purchase waits for an answer, the button shows "..." and is inactive.
		Assert.Contains("[BuyButton: ...] Inactive", Host.Screen());
		Assert.True(Logged("ItemStore: purchase com.horsefarm.outdoor"));

		// In the next frame the unpaid purchase restores the 0.99 price and a restore is
		// attempted.
		Run("frames 1");
		Assert.Contains("popup: QuickBuy", Host.Screen());
		Assert.Contains("[BuyButton: 0.99]\n", Host.Screen());
		Assert.True(Logged("ItemStore: restore"));
		string shown = Run("frames 6", "screen");
		Assert.Contains("popup: Notify", shown);
		Assert.Contains("text: There was nothing to restore.", shown);
		// the camera rests at the house; the next house is entered on arrival
		Run("click ContinueButton", "frames 3");
		Assert.Contains("level: _lvl_stable", Visit("house_stable"));
	}

	[Fact]
	public void QuickBuyValidPurchaseEntersTheHouseOnce()
	{
		NewGame();
		Visit("house_outdoor");
		Own(InAppType.Outdoor);
		Assert.Contains("level: _lvl_outdoor", Run("click BuyButton", "frames 20", "screen"));
		// Exactly one load line proves the valid purchase entered the house once.
		Assert.Single(Engine.log, line => line.Contains("loading level: _lvl_outdoor"));
	}

	[Fact]
	public void DraggingPansTheOverviewInsideTheCameraArea()
	{
		NewGame();
		Transform cam = CameraControl.GetInstance().transform;
		Vector3 start = cam.position;
		Run("drag 600 400 400 400", "frames 2");
		// Dragging from x 600 to x 400 (200 pixels left) moves the camera 4 units along +x,
		// checked to two decimals.
		Assert.Equal(start.x + 4, cam.position.x, 2);
		Run("drag 1000 700 0 0", "drag 1000 700 0 0", "drag 1000 700 0 0", "frames 2");
		// Three large drags push the camera to the edge of its area, x 30 and z 10, while y stays
		// unchanged.
		Assert.Equal(new Vector3(30, start.y, 10), cam.position);
	}

	[Fact]
	public void BackToFarmButtonAndEscapeLeaveAHouse()
	{
		NewGame();
		Save.saddleHouseUnlocked = true;
		Visit("house_saddlehouse");
		Run("frames 20");
		// The MenuController audio is silent inside the house and plays again back on the farm.
		Assert.False(Audio("MenuController").isPlaying);
		Assert.Contains("level: _lvl_farm", Run("click BackToFarmButton", "frames 20", "screen"));
		Assert.True(Audio("MenuController").isPlaying);
		Visit("house_saddlehouse");
		Assert.Contains("[BackToFarmButton]", Screen());
		// Escape leaves the house like the BackToFarmButton, and the button is gone once back on
		// the farm.
		Assert.Contains("level: _lvl_farm", Run("key Escape", "frames 20", "screen"));
		Assert.DoesNotContain("[BackToFarmButton]", Screen());
	}

	[Fact]
	public void HouseLabelsHideWhilePopupIsOpen()
	{
		// Without NewGame, the welcome popup is still open after ten frames, so the house labels
		// stay hidden until it is closed.
		Run("click PlayButton", "frames 10");
		Assert.DoesNotContain("sign: stable", Screen());
		Assert.Contains("sign: stable", Run("click ContinueButton", "frames 3", "screen"));
	}
}
