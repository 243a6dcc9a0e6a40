/*
 * Central scene object that drives scene loading and the play session. Awake stores the static
 * instance and scene references that the static methods rely on, so it must run before any of
 * them. LoadLevel tears down the current level, resets the camera and loads the next scene
 * additively through a coroutine. A session runs LoadSaveGame, then StartPlaying (migration,
 * achievements, farm), and ends with StopPlaying, while save access goes through SaveGameHelper.
 * Each frame, Update ticks the minigame cooldowns of the active horse, and the store callbacks
 * only log analytics events.
 */
using System.Collections;
using UnityEngine;
using System.Linq;

public class Game : MonoBehaviour, IStoreUpdateHandler
{
	// constants
	private static string farmLevel = "_lvl_farm";
	private static string menuLevel = "_lvl_mainmenu";
	private static string rideselectionLevel = "_lvl_rideselection";

	// fields
	private MenuController menuController;
	private static Game instance;
	private static GameObject leavesParticle;
	/// <summary>
	/// Current level. LoadLevel only clears it; the new level object is not assigned here.
	/// </summary>
	public static Level level;
	/// <summary>
	/// Both pending flags are reset to false by StartPlaying.
	/// </summary>
	public static bool pendingEnergyParticle;
	public static bool pendingXPParticle;

	private void Awake()
	{
		instance = this;
		menuController = FindObjectOfType<MenuController>();
		StorePopup.storeHandler = this;
		leavesParticle = GameObject.Find("particle_leaves");
	}

	private void Start()
	{
		Application.targetFrameRate = 60;
		FixOrientation();

		HUDFPS fps = FindObjectOfType<HUDFPS>();
		fps.enabled = false;

		// The main menu scene is the first level loaded; there is no level to tear down yet.
		LoadLevel(menuLevel);
		HorseManager.FindHorses();
		RidingHall.FindChallenges();

		UpsightManager.unlockedRewardEvent += OnUpsightReward;
	}

	private void OnUpsightReward(UpsightReward _reward)
	{
		Debug.Log("OnUpsightReward: " + _reward);
		
		// Only the "hufeisen" reward is handled, and its quantity is added as money; any other
		// name just logs an error.
		switch(_reward.name)
		{
		case "hufeisen":
			Debug.Log("user gets " + _reward.quantity + " hufeisen from upsight");
			GetSaveData().AddMoney(_reward.quantity);
			break;
		default:
			Debug.LogError("unhandled playhaven reward type: " + _reward.name);
			break;
		}
	}

	public void Update()
	{
		Utils.UpdateFingerPos();
		UpdateCooldowns();
	}

	// change the level (unload level, load new scene, initialize new level)
	public static void LoadLevel(string _levelName)
	{
		// The leaves particle is active only while the farm scene is loaded.
		leavesParticle.SetActive(_levelName == farmLevel);

		// remove current level
		if (level != null)
		{
			FlurryHandler.LogEvent("load_level_" + _levelName);

			CameraControl cameraControl = CameraControl.GetInstance();
			cameraControl.UseTempTargetNow();
			// DestroyImmediate removes the old level within this frame, before the coroutine loads
			// the new scene.
			DestroyImmediate(level.gameObject);
			level = null;
			// ClosePopup also resets Time.timeScale unless the popup has pauseOnClose set.
			MenuController.ClosePopup();
		}

		// prepare camera
		ResetCamera();

		// load new level
		instance.StartCoroutine(instance.LoadLevelAsync(_levelName));
	}

	public IEnumerator LoadLevelAsync(string _levelName)
	{
		// Unused assets are freed before the next scene is added; loading is additive, so this
		// object's scene stays.
		yield return Resources.UnloadUnusedAssets();

		Debug.Log("loading level: " + _levelName);
		Application.LoadLevelAdditive(_levelName);

		try
		{
			// Light probes come from "levels/<scene>/LightProbes"; if loading fails, the probes
			// are cleared to null.
			LightProbes probes = (LightProbes) Resources.Load("levels/" + _levelName + "/LightProbes", typeof(LightProbes));
			LightmapSettings.lightProbes = probes;
		}
		catch (System.Exception e)
		{
			Debug.LogError("error loading light probes: " + e);
			LightmapSettings.lightProbes = null;
		}
	}

	// game or save related
	public static SaveData GetSaveData()
	{
		return SaveGameHelper.GetSaveData();
	}

	public static void Save()
	{
		SaveGameHelper.Save();
	}

	public static void LoadSaveGame(string _fileName)
	{
		SaveGameHelper.LoadSaveGame(_fileName);
		StartPlaying();

		// show the after_load placement
		RenvefenUpsight.ShowPlacement("after_load");
	}

	public static void StartPlaying()
	{
		// migrate old save games in order to set default values introduced by updates
		GetSaveData().SavegameMigration();

		// reset
		pendingEnergyParticle = false;
		pendingXPParticle = false;

		// update stuff
		instance.menuController.HideMainMenu();
		AchievementSystem achievementSystem = AchievementSystem.GetInstance();
		achievementSystem.UpdateAchievements();
		// Whatever ids the update just queued as pending are dropped.
		achievementSystem.pendingIds.Clear();

		// go to farm as soon as savegame is loaded
		LoadLevel(farmLevel);
	}

	public static void StopPlaying()
	{
		// The save data is discarded here, so callers that want progress kept must save before
		// calling this, as GoHome does.
		SaveGameHelper.UnloadSaveGame();
		LoadLevel(menuLevel);
		instance.menuController.HideIngameUi();

		// remove color fade rect
		MenuController menuController = GetMenuController();
		FullscreenRect rect = menuController.GetComponentInChildren<FullscreenRect>();
		// Zero alpha makes the fullscreen fade rect fully transparent.
		rect.color.a = 0;
	}

	public static void OnNewGameStarted()
	{
		// init savegame
		HorseManager.AddHorse(HorseType.BigBrownHorse);
		HorseManager.AddHorse(HorseType.BigWhiteHorse);

		if (IsProductAvailable(InAppType.Pony))
		{
			Debug.LogWarning("init savegame with pony");
			// The premium pony is added only if the store reports a purchased amount above zero
			// for that product.
			HorseManager.AddHorse(HorseType.PremiumPony);
		}

		// Slot 0 is the first horse added above.
		GetSaveData().activeHorseSlot = 0;
		// SaveGameHelper.Save writes only while the menu controller is in game mode.
		Save();
	}

	public static void ShowFarmOverview()
	{
		instance.menuController.HideIngameUi();
		LoadLevel(farmLevel);
	}

	public static void ShowFreerideSelection()
	{
		LoadLevel(rideselectionLevel);
	}

	public static MenuController GetMenuController()
	{
		return instance.menuController;
	}

	public void UpdateCooldowns()
	{
		SaveData saveData = SaveGameHelper.GetSaveData();
		// Nothing ticks while no save is loaded or it has no horses, e.g. in the main menu.
		if (saveData == null || saveData.horses == null || saveData.horses.Length == 0)
			return;

		MinigameInfo[] minigames = HorseManager.GetHorse().minigames;
		// Time.deltaTime is already scaled, so cooldowns stop while a pausing popup has set the
		// scale to 0.
		float delta = Time.deltaTime;

		for (int i = 0; i < minigames.Length; ++i)
		{
			// Example: cooldown 0.01 with delta 0.016 gives -0.006, which is clamped to 0, so
			// cooldowns never go negative.
			float seconds = minigames[i].cooldownSeconds - delta;
			seconds = Mathf.Max(0, seconds);
			minigames[i].cooldownSeconds = seconds;
		}
	}

	private static void ResetCamera()
	{
		CameraControl cameraControl = CameraControl.GetInstance();
		cameraControl.ResetMoveTarget();
		// Snaps the camera straight to the reset target instead of moving to it over time.
		cameraControl.InstantlySetTarget(cameraControl.moveTarget);
	}

	public static bool IsProductAvailable(InAppType _inAppType)
	{
		ItemStore store = (ItemStore) FindObjectOfType(typeof(ItemStore));
		if (null == store)
		{
			Debug.LogError("no store, cannot use any premium features");
			return false;
		}

		// Only the first product whose InAppConnection matches the type decides the result; later
		// matches are never checked.
		var products = store.GetAvailableProductsWithoutValidation();

		for (int i = 0; i < products.Count; ++i)
		{
			InAppConnection conn = products[i].GetComponent<InAppConnection>();
			if (conn != null && conn.inAppType == _inAppType)
			{
				int amount = store.GetProductAmount(products[i].ProductId);
				return amount > 0;
			}
		}

		Debug.Log("inapp type not found, cannot use this premium feature: " + _inAppType);
		return false;
	}

	private static void FixOrientation()
	{
		ScreenOrientation orientation = Screen.orientation;

		if (orientation == ScreenOrientation.LandscapeRight)
		{
			// In LandscapeRight, accelerometer input is mirrored by this multiplier.
			AccelerometerAxis.bugfixMultiplier = -1;
		}

		if (orientation != ScreenOrientation.LandscapeLeft &&
		    orientation != ScreenOrientation.LandscapeRight &&
		    orientation != ScreenOrientation.Landscape)
		{
			Debug.LogWarning("############################################overriding screen orientation: " +
			                 Screen.orientation + " -> " + ScreenOrientation.Landscape);
			// Any non-landscape orientation is forced to Landscape.
			Screen.orientation = ScreenOrientation.Landscape;
		}
	}

	public static void SetRenderDistances()
	{
		Camera cam = Camera.main;

		// Unity has 32 layers; entries left at 0 make those layers use the camera's far clip
		// plane.
		float[] distances = new float[32];  // LayerMask.layerCount is not static :(
		distances[LayerMask.NameToLayer("PropsSmall")] = 50;
		distances[LayerMask.NameToLayer("PropsLarge")] = 70;
		cam.layerCullDistances = distances;
	}

	public static void OnQuickBuyCompleted()
	{
		// Only Stable and HouseSelection levels finalize a quick buy; other levels ignore it.
		if (level is Stable)
			(level as Stable).FinalizeQuickBuy();
		else if (level is HouseSelection)
			(level as HouseSelection).FinalizeQuickBuy();
	}

	public static int GetGameProgress()
	{
		int xp = GetSaveData().GetXp();
		// Progress is the XP level index derived from the saved XP.
		int currentStateIdx = XP.GetLevelFromXp(xp);
		return currentStateIdx;
	}


	public void OnProductRestored (string _productId)
	{
		Debug.Log("inapp was restored: " + _productId + " (no tracking is done for this)");
	}
	
	public void OnProductPurchased (string _productId)
	{
		ItemStore store = FindObjectOfType<ItemStore>();
		StoreItemComponent item = store.FindProduct(_productId);
		if (item == null)
		{
			Debug.LogError("OnProductPurchased: product not found");
			return;
		}
		
		InAppConnection connection = item.GetComponent<InAppConnection>();
		InAppType inAppType = connection.inAppType;
		FlurryHandler.LogEvent("InApps_Bought", "IAP", "IAP_" + inAppType);
		
		// track progress
		string currentStateName = GetGameProgress().ToString();
		FlurryHandler.LogEvent("InApp_Level", "IAP_" + inAppType + "_Bought", currentStateName);
	}
}
