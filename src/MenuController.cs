/*
 * Manages the three UI roots (main menu, in-game, popups) and a single current popup. Buttons call
 * OnUpdateMenu, which dispatches on the caller object's name. ShowPopup decides whether to open,
 * skip, reopen or close. OpenPopup instantiates the prefab under the popup root, plays its show
 * animations and applies the popup's pause and hide flags. ClosePopup reverses those effects and
 * destroys the popup, and the constructor sets a static instance so Game can call it statically.
 * Update maps the Android back key to an ordered chain of cases, from news screens down to leaving
 * the farm.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class MenuController : MonoBehaviour
{
	public GameObject uiMenu;
	public GameObject uiIngame;
	public GameObject uiPopups;

	private IngameUI ingameUi;
	/// <summary>
	/// At most one popup exists at a time; null when none is open.
	/// </summary>
	private Popup popup;
	private static MenuController instance;

	/// <summary>
	/// Set by HideMainMenu and cleared by ShowMainMenu; save writes, news toggling, UI restore on
	/// close and back-key handling all depend on it.
	/// </summary>
	public bool isIngame;
	[HideInInspector] public MusicTheme musicTheme;

	public MenuController()
	{
		// Set in the constructor so static ClosePopup works as soon as the object exists.
		instance = this;
	}

	protected void Awake()
	{
		ingameUi = uiIngame.GetComponent<IngameUI>();
		Utils.SetActiveRecursively(uiIngame, false);	// hidden until user presses play button
		Utils.SetActiveRecursively(uiMenu, false);		// hidden until user chooses and loads a game file
		musicTheme = GetComponent<MusicTheme>();
	}

	public void OnUpdateMenu(EventInfo _info)
	{
		// Unknown names only log a warning.
		GameObject obj = _info.caller.gameObject;

		// the method itself is called by name from a lot of button implementations
		switch (obj.name)
		{
			case "PlayButton":
				LogPlayButton();
				ShowPopup(PopupType.LoadAndSave);
				break;
			case "HomeButton":
				print("back to main menu clicked");
				GoHome();
				break;
			case "ShopButton":
				FlurryHandler.LogEvent("ShopButton");
				ShowPopup(PopupType.Shop);
				break;
			case "BackToFarmButton":
			// Both buttons go back inside the level; the returned flag is ignored here.
			case "ShittyHackCloseButton":
				GoBackInLevel();
				break;
			case "AchievementButton":
				FlurryHandler.LogEvent("AchievementButton");

				// hacky, but we automatically grab the reference and increase the count
				SaveData saveData = Game.GetSaveData();
				// This counter is what ClickScreenAchievement compares against.
				saveData.achievementData.numClickedAchievementButton ++;

				ShowPopup(PopupType.Achievements);
				break;
			case "DecoShopButton":
				FlurryHandler.LogEvent("DecoShopButton");
				ShowPopup(PopupType.Decoration);
				break;
			default:
				Debug.LogWarning("unknown menu button clicked");
				break;
		}
	}

	/// <summary>
	/// Returns true only when the current level has a HouseInside whose OnBack was called; Update
	/// uses the result to consume the back key.
	/// </summary>
	private bool GoBackInLevel()
	{
		if (Game.level != null)
		{
			HouseInside inside = Game.level.GetComponent<HouseInside>();
			if (inside != null)
			{
				inside.OnBack();
				return true;
			}
		}

		return false;
	}

	private void GoHome()
	{
		// Save runs first because StopPlaying unloads the save data, and isIngame is still true
		// here, so the write is allowed.
		Game.Save();
		Game.StopPlaying();
	}

	public void ShowIngameUi()
	{
		Utils.SetActiveRecursively(uiIngame, true);
		return;
	}

	public void HideIngameUi()
	{
		Utils.SetActiveRecursively(uiIngame, false);
		return;
	}

	public void HideMainMenu()
	{
		// Both roots are hidden; the in-game UI is shown later through ShowIngameUi.
		isIngame = true;
		Utils.SetActiveRecursively(uiMenu, false);
		Utils.SetActiveRecursively(uiIngame, false);
		gameObject.SetActive(true);
	}

	public void ShowMainMenu()
	{
		isIngame = false;
		Utils.SetActiveRecursively(uiMenu, true);
		Utils.SetActiveRecursively(uiIngame, false);
		ShowPopup(PopupType.MainMenu);
		musicTheme.FadeIn();
	}

	public Popup GetPopup()
	{
		return popup;
	}

	/// <summary>
	/// Button requests use SkipIfAlreadyPresent, so pressing the same button twice does not reopen
	/// the popup.
	/// </summary>
	private void ShowPopup(PopupType _type)
	{
		ShowPopup(_type, PopupBehavior.SkipIfAlreadyPresent);
	}

	public void ShowPopup(PopupType _type, PopupBehavior _behavior)
	{
		// With no popup, or a popup of another type, the behavior is ignored: the current one is
		// closed and the new one is opened.
		bool isSameType = popup != null && popup.type == _type;
		if (!isSameType)
		{
			ClosePopup();
			OpenPopup(_type);
			return;
		}
		
		// same type, but we're configured to react differently in these cases
		switch (_behavior)
		{
			case PopupBehavior.SkipIfAlreadyPresent:
				print("skipping popup request, popup is already active");
				break;
			case PopupBehavior.ReopenIfAlreadyPresent:
				print("reopening the popup, even though it was already present");
				ClosePopup();
				OpenPopup(_type);
				break;
			case PopupBehavior.CloseIfAlreadyPresent:
				print("popup already there, closing it");
				ClosePopup();
				break;
		}
	}

	private void OpenPopup(PopupType _type)
	{
		Popup popupRef = GetPopupPrefab(_type);
		if (popupRef == null)
		{
			Debug.LogError("popup not found: " + _type);
			return;
		}

		// special case for news popup: only show news when we're not ingame
		if (!isIngame)
		{
			if (_type == PopupType.MainMenu)
			{
				NewsWrapper.Show();
			}
			else
			{
				NewsWrapper.Hide();
			}
		}

		// instantiate popup prefab
		GameObject obj = (GameObject) Instantiate(popupRef.gameObject);
		popup = obj.GetComponent<Popup>();
		popup.gameObject.transform.parent = uiPopups.transform;
		PlayAnimation(popup.gameObject, true);

		// behaviors when opening
		if (popup.hideIngameMenuWhenOpen)
		{
			// The in-game UI and any riding horse's UI stay hidden until ClosePopup restores them.
			Utils.SetActiveRecursively(uiIngame, false);

			RidingHorse horse = (RidingHorse) FindObjectOfType(typeof(RidingHorse));
			if (horse != null)
				horse.SetUiVislble(false);
		}
		if (popup.pauseOnOpen)
		{
			// Time scale 0 pauses scaled time, which also stops minigame cooldowns in Game.Update.
			Time.timeScale = 0f;
		}

		// disable camera as well
		CameraMove cameraMove = Camera.main.GetComponent<CameraMove>();
		if (cameraMove != null)
		{
			// Camera drag state is cleared so an unfinished drag does not keep moving the view
			// behind the popup.
			cameraMove.ResetDelta();
			cameraMove.EndDrag();
		}

		// disable highlight text
		SetHighlightTextsActive(false);
	}

	private static void SetHighlightTextsActive(bool _active)
	{
		if (Game.level == null)
			return;
		
		// Passing true includes inactive children, so texts hidden earlier are found again.
		Highlight[] highlights = Game.level.GetComponentsInChildren<Highlight>(true);
		foreach (var highlight in highlights)
		{
			GameObject text = highlight.uitext.gameObject;
			text.SetActive(_active);

			// The text field is re-enabled only when reactivating; hiding just deactivates the
			// object.
			if (_active)
			{
				UITextField textfield = text.GetComponentInChildren<UITextField>();
				textfield.enabled = _active;
			}
		}
	}

	private Popup GetPopupPrefab(PopupType _type)
	{
		// Example: PopupType.Shop loads "popups/PopupShop"; a missing file yields null and
		// OpenPopup logs and returns.
		string filename = "popups/Popup" + _type;
		GameObject prefab = (GameObject) Resources.Load(filename);
		if (prefab != null)
			return prefab.GetComponent<Popup>();

		Debug.LogError("popup prefab file not found: " + _type);
		return null;
	}

	public static void ClosePopup()
	{
		// close popup
		if (instance.popup == null)
		{
			Debug.Log("no popup to close");
			return;
		}
		Debug.Log("close popup: " + instance.popup.gameObject.name);

		// restore text visibility
		SetHighlightTextsActive(true);

		// The UI is restored only if this popup hid it and the player is still in game; after
		// StopPlaying, isIngame stays as it was.
		if (instance.popup.hideIngameMenuWhenOpen && instance.isIngame)
		{
			Utils.SetActiveRecursively(instance.uiIngame, true);
			// Calls Update on every script under the in-game root right away, so it refreshes
			// before the next frame.
			instance.uiIngame.BroadcastMessage("Update");
			
			RidingHorse horse = (RidingHorse) FindObjectOfType(typeof(RidingHorse));
			if (horse != null)
				horse.SetUiVislble(true);
		}

		// Closing sets the time scale either way: pauseOnClose keeps it at 0, otherwise time
		// resumes at 1.
		if (instance.popup.pauseOnClose)
		{
			Time.timeScale = 0f;
		}
		else
		{
			Time.timeScale = 1f;
		}
		
		// disable things which might otherwise block the close button
		instance.popup.DisableBlockingRects();

		try
		{
			// Destroy takes effect at the end of the frame, so the popup object is still there
			// briefly.
			Destroy(instance.popup.gameObject);
		}
		catch {
			Debug.LogError("error destroying popup!!!");
		}
		// The reference is cleared even if Destroy threw, so a new popup can open.
		instance.popup = null;
	}

	public void Notify(string _text)
	{
		// If a Notify popup is already open, it is reused and only its text is replaced.
		ShowPopup(PopupType.Notify);

		UITextField field = popup.gameObject.GetComponentInChildren<UITextField>();
		field.SetText(_text);
	}

	public void Notify(string _text, GameObject _target, string _callback)
	{
		Notify(_text);

		// ContinueButton sends the callback name to the target object.
		UIButton.SetButtonListener(popup.gameObject, "ContinueButton", _target, _callback);
	}

	public void Confirm(string _text, GameObject _target, string _callbackYes, string _callbackNo)
	{
		ShowPopup(PopupType.Confirm);

		UITextField field = popup.gameObject.GetComponentInChildren<UITextField>();
		field.SetText(_text);

		// Passing string.Empty leaves that button without a listener.
		if (_callbackYes != string.Empty)
			UIButton.SetButtonListener(popup.gameObject, "YesButton", _target, _callbackYes);
		
		if (_callbackNo != string.Empty)
			UIButton.SetButtonListener(popup.gameObject, "NoButton", _target, _callbackNo);
	}

	protected void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))	// android back button
		{
			Debug.Log("Android back key (escape)");
			FlurryHandler.LogEvent("AndroidBackButton");

			// in the menu/parental popup no fancy logic should apply
			if (NewsGUI.state == News.GuiState.Detail)
			{
				Debug.Log("hide parental popup by back button");
				NewsGUI.OnCloseParentalPopup(News.GuiState.Action);
				return;

			}
			else if (NewsGUI.state == News.GuiState.List)
			{
				Debug.Log("hide news by back button");
				NewsGUI.SetState(News.GuiState.Action);
				return;
			}

			// The in-level back action counts only when one of the two back buttons is visible.
			bool ingameBackButton = ingameUi.backToFarmButton.gameObject.activeInHierarchy || ingameUi.hackCloseButton.gameObject.activeInHierarchy;
			if (isIngame && ingameBackButton && GoBackInLevel())
			{
				Debug.Log("triggered back button in level by android back button");
				return;
			}

			if (popup != null)
			{
				if (!isIngame)
				{
					// in menu and at main popup: quit the app
					if (popup.type == PopupType.MainMenu)
					{
						Debug.Log("quit app by back button");
						Application.Quit();
					}

					// in menu and not at main popup: go to main popup
					else
					{
						Debug.Log("close popup in menu and open the mainmenu popup again");
						ClosePopup();
						// OpenPopup is called directly, bypassing ShowPopup's same-type check.
						OpenPopup(PopupType.MainMenu);
					}
				}
                else
                {
                    if (popup.type == PopupType.InfoText)
                    {
                        Debug.Log("continue button on infotext popup");
                        popup.GetComponent<InfoTextPopup>().OnCloseSelf(null);
                    }
                    else if (popup.type == PopupType.QuickBuy &&
                        !(Game.level is Stable))
                    {
                        Debug.Log("back button when quickbuy popup is open");
						Camera.main.GetComponent<CameraControl>().Overview();
                        ClosePopup();
                    }
                    else
                    {
                        Debug.Log("close popup by back button");
                        ClosePopup();
                    }
                }

				// Any open popup consumes the back key, whichever branch ran.
				return;
			}

			// e.g. skipping fading while entering decoration menu
			CameraControl cam = Camera.main.GetComponent<CameraControl>();
			if (cam != null && cam.nextTarget != null)
			{
				Debug.Log("skipping camera fade by back button");
				cam.SkipFade();
				return;
			}
			else if (isIngame && Game.level != null && Game.level.GetComponent<HouseSelection>() != null)	// we are in level
			{
				Debug.Log("back button in farm: go back to mainmenu");
				GoHome();
				return;
			}
		}

		if (Input.GetKeyDown(KeyCode.Menu))	// android menu key
		{
			FlurryHandler.LogEvent("AndroidMenuButton");
		}
	}

	private static void LogPlayButton()
	{
		// GetInt returns 0 when the key is missing, so the event is sent only on the first play
		// press on this device.
		if (PlayerPrefs.GetInt("AdjustIo_First_PlayButton") != 1)
		{
			Debug.Log("adjust io first play button click");
			RenvefenAdjustIo.LogCustomEvent("StartScreen_PlayButton");
			PlayerPrefs.SetInt("AdjustIo_First_PlayButton", 1);
		}
	}

	private void ResetAnimation(GameObject _obj)
	{
		UIAnimation[] animations = _obj.GetComponentsInChildren<UIAnimation>();
		foreach (UIAnimation animation in animations)
			animation.Reset();
	}

	private void SkipUIAnimation(GameObject _obj)
	{
		UIAnimation[] animations = _obj.GetComponentsInChildren<UIAnimation>();
		foreach (UIAnimation animation in animations)
			animation.Skip();
	}

	private void PlayAnimation(GameObject _obj, bool _show)
	{
		UIAnimation[] animations = _obj.GetComponentsInChildren<UIAnimation>();
		foreach (UIAnimation animation in animations)
		{
			if (_show)
				animation.Show();
			else
				animation.Hide();
		}
	}

	private float GetLongestAnimationTime(GameObject _obj)
	{
		// With no animations this stays 0, and the close happens after a zero-second wait.
		float longest = 0;

		UIAnimation[] animations = _obj.GetComponentsInChildren<UIAnimation>();
		foreach (UIAnimation animation in animations)
		{
			float t = animation.moveTimeSeconds;
			longest = Mathf.Max(longest, t);
		}

		return longest;
	}

	public void OnClosePopup(EventInfo _info)
	{
		StartCoroutine(OnClosePopupDelayed(_info));
	}

	private IEnumerator OnClosePopupDelayed(EventInfo _info)
	{
		// wait for animation
		float fadeTime = GetLongestAnimationTime(popup.gameObject);
		PlayAnimation(popup.gameObject, false);

		yield return new WaitForSeconds(fadeTime);
		ClosePopup();

		// In the menu, closing a popup always leads back to the MainMenu popup.
		if (uiMenu.gameObject.activeInHierarchy)
			ShowPopup(PopupType.MainMenu);
	}
}
