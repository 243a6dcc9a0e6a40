// The host's persistent objects and menu popups (see Scene.cs).
using UnityEngine;

public static partial class Scene
{
	static GameObject MenuRoot()
	{
		// The persistent menu root carries a looping music source.
		GameObject root = Go("MenuController", null, typeof(AudioSource), typeof(MusicTheme));
		root.GetComponent<AudioSource>().clip = new AudioClip();
		root.GetComponent<AudioSource>().loop = true;
		// Host.Screen reads the fade from this FullscreenRect's colour alpha.
		Go("FullscreenRect", root, typeof(FullscreenRect));
		GameObject menu = Go("uiMenu", root);
		Text("title", menu, "Horse Farm");
		GameObject ingame = Go("uiIngame", root);
		IngameUI ui = ingame.AddComponent<IngameUI>();
		// These four buttons and the two below all use the same OnUpdateMenu callback.
		foreach (string name in new[] { "HomeButton", "ShopButton", "AchievementButton", "DecoShopButton" })
			Button(name, ingame, "OnUpdateMenu");
		ui.backToFarmButton = Button("BackToFarmButton", ingame, "OnUpdateMenu");
		ui.hackCloseButton = Button("ShittyHackCloseButton", ingame, "OnUpdateMenu");
		ui.moneyText = Text("money", ingame);
		ui.levelText = Text("level", ingame);
		ui.energyText = Text("energy", ingame);
		ui.xpParticle = Add<ParticleSystem>("xpParticle", ingame);
		// MenuController is added after its child objects exist, and its fields are filled right
		// after.
		MenuController mc = root.AddComponent<MenuController>();
		mc.uiMenu = menu;
		mc.uiIngame = ingame;
		mc.uiPopups = Go("uiPopups", root);
		return root;
	}

	static GameObject Store()
	{
		GameObject root = Go("ItemStore", null, typeof(ItemStore));
		// One store item is made per in-app type. Outdoor, for example, gets product id
		// "com.horsefarm.outdoor" and price id "STOREITEM_OUTDOOR_PRICE".
		foreach (InAppType type in new[] { InAppType.Freeride, InAppType.Outdoor, InAppType.Pony, InAppType.ChallangePack })
		{
			StoreItemComponent item = Add<StoreItemComponent>(type.ToString(), root);
			item.ProductId = "com.horsefarm." + type.ToString().ToLower();
			item.Icon = new Texture2D(64, 64);
			item.priceLocaId = "STOREITEM_" + type.ToString().ToUpper() + "_PRICE";
			item.gameObject.AddComponent<InAppConnection>().inAppType = type;
		}
		return root;
	}

	static GameObject MainCamera()
	{
		GameObject cam = Go("Main Camera", null, typeof(Camera), typeof(CameraControl), typeof(CameraMove));
		// The tag marks this object as the main camera.
		cam.tag = "MainCamera";
		return cam;
	}

	static GameObject GameRoot()
	{
		GameObject root = Go("Game", null, typeof(Game), typeof(SaveGameHelper), typeof(AudioSource), typeof(SoundPlayer));
		root.GetComponent<AudioSource>().clip = new AudioClip();
		// Achievement ids are handed out below in hierarchy order, starting from 0.
		int id = 0;
		Add<CollectMoneyAchievement>("collectMoney", root).numCollected = 1;
		Add<BuyPimpItemAchievement>("buySaddle", root).locaId = "AC_HORSE_SADDLE";
		Add<ClickScreenAchievement>("clickTest", root).numClicks = 3;
		Add<RideCorrectGatesAchievement>("correctGates", root).numGates = 5;
		RideCorrectGatesAchievement ponyGates = Add<RideCorrectGatesAchievement>("correctGatesPony", root);
		ponyGates.numGates = 5;
		ponyGates.pony = true;
		Add<RideCountAchievement>("rideCount", root);
		Add<MinigameCountAchievement>("minigameCount", root).minigameTypes = new[] { MinigameType.Stroke, MinigameType.Brush };
		CompleteChallengeGroupAchievement outdoor = Add<CompleteChallengeGroupAchievement>("outdoorComplete", root);
		outdoor.challengeGroup = ChallengeGroup.Outdoor;
		outdoor.challengeCount = 2;
		// The ids follow the order of the children: collectMoney 0, buySaddle 1, clickTest 2,
		// correctGates 3, correctGatesPony 4, rideCount 5, minigameCount 6 and outdoorComplete 7.
		// Saves store these ids in completedAchievements, so reordering the children changes what
		// a save means.
		foreach (Achievement achievement in root.GetComponentsInChildren<Achievement>(true))
			achievement.id = id++;
		// AchievementSystem is added only after every child has its id.
		root.AddComponent<AchievementSystem>();
		return root;
	}

	static void Popups()
	{
		// The main menu popup has no close button; PlayButton is its only way on.
		Button("PlayButton", PopupPrefab(PopupType.MainMenu, false).gameObject, "OnUpdateMenu");
		LoadAndSavePopup();

		GameObject notify = PopupPrefab(PopupType.Notify, false).gameObject;
		Text("text", notify);
		Button("ContinueButton", notify, "OnClosePopup");

		GameObject confirm = PopupPrefab(PopupType.Confirm, false).gameObject;
		Text("text", confirm);
		Button("YesButton", confirm, "OnClosePopup");
		Button("NoButton", confirm, "OnClosePopup");

		GameObject infoText = PopupPrefab(PopupType.InfoText, false).gameObject;
		InfoText(infoText);
		// Unlike the other continue buttons, this one calls OnCloseSelf.
		Button("ContinueButton", infoText, "OnCloseSelf");

		// InfoImage, Shop and Achievements pause on open, so they get no slide animation.
		Popup image = PopupPrefab(PopupType.InfoImage, true, true);
		Add<UITexture>("image", image.gameObject);

		Popup shop = PopupPrefab(PopupType.Shop, true, true);
		StorePopup store = shop.gameObject.AddComponent<StorePopup>();
		store.listRoot = Go("list", shop.gameObject).transform;
		// The row prefab is built with no parent; StorePopup gets it through rowPrefab.
		store.rowPrefab = Go("StoreRow", null);
		Text("Name", store.rowPrefab);
		Text("Price", store.rowPrefab);
		Button("BuyButton", store.rowPrefab, "OnBuyClicked");
		Button("RestoreButton", shop.gameObject, "OnRestoreClicked");

		// Decoration keeps the defaults: it has a close button and does not pause.
		Popup deco = PopupPrefab(PopupType.Decoration);
		Text("title", deco.gameObject, "Saddle house shop");

		Popup achievements = PopupPrefab(PopupType.Achievements, true, true);
		AchievementsPopup list = achievements.gameObject.AddComponent<AchievementsPopup>();
		list.listRoot = Go("list", achievements.gameObject).transform;
		list.rowPrefab = Go("AchievementRow", null);
		Text("Name", list.rowPrefab);
		Text("Description", list.rowPrefab);
		Text("Done", list.rowPrefab, "done");

		GameObject quickBuy = PopupPrefab(PopupType.QuickBuy, false).gameObject;
		// The quick-buy panel is a separate parentless prefab handed to QuickBuyPopup.
		GameObject panel = Go("QuickBuyPanel", null, typeof(UIElement));
		Button("BuyButton", panel, "OnBuyButtonClicked");
		Add<UITexture>("Icon", panel);
		Text("DescriptionText", panel);
		quickBuy.AddComponent<QuickBuyPopup>().buyPopupPrefab = panel;
		// Both Continue and Back call OnBackButton.
		Button("ContinueButton", quickBuy, "OnBackButton");
		Button("BackButton", quickBuy, "OnBackButton");

		MinigameSelectionPopup();
		ChallengePopups();
	}

	static void InfoText(GameObject _root)
	{
		InfoTextPopup info = _root.AddComponent<InfoTextPopup>();
		info.text = Text("text", _root);
		info.portrait = Add<UITexture>("portrait", _root);
		// There are five portraits, each 128x128.
		info.portraits = new Texture2D[5];
		for (int i = 0; i < info.portraits.Length; i++)
			info.portraits[i] = new Texture2D(128, 128);
	}

	static void LoadAndSavePopup()
	{
		GameObject root = PopupPrefab(PopupType.LoadAndSave).gameObject;
		SaveGameList list = root.AddComponent<SaveGameList>();
		GameObject panel = Go("panel", root, typeof(UIElement));
		// There is one slot per save file; slot 0 uses savegame_0.xml with loca id "SAVESLOT_1".
		list.slots = new SaveGameSlot[saveFiles.Length];
		for (int i = 0; i < saveFiles.Length; i++)
		{
			GameObject slot = Go("slot" + i, panel);
			SaveGameSlot data = new SaveGameSlot();
			data.fileName = saveFiles[i];
			data.locaId = "SAVESLOT_" + (i + 1);
			// The numbered button names let FindActive target a slot without "#n".
			data.button = Button("SlotButton" + i, slot, "OnSlotSelected");
			data.deleteButton = Button("DeleteButton" + i, slot, "OnDeleteSavegame");
			// The star count text sits one level down, under "stars" plus the slot index.
			data.stars = Text("starCount", Go("stars" + i, slot));
			list.slots[i] = data;
		}
		GameObject confirm = Go("confirmDelete", root, typeof(UIElement));
		Text("title", confirm);
		Button("YesButton", confirm, "ClosePopup");
		Button("NoButton", confirm, "ClosePopup");
		// The delete confirmation is an inner UIElement, not a separate popup prefab.
		list.confirmDeletePopup = confirm.GetComponent<UIElement>();
	}
}
