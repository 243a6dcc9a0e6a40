using UnityEngine;

	/// <summary>
	/// New types are appended and obsolete ones are kept as UNUSED placeholders so later values
	/// keep their numbers.
	/// </summary>
	public enum PopupType
	{
		None,
		LoadAndSave, // for pre ios 5.1
		Shop,
		UNUSED_HelpPopup,
		Decoration,
		UNUSED_News,
		MainMenu,
		
		// following are new with pre ios 5.1.4
		Notify,
		UNUSED_RenvefenWorld,
		EnterSaveGameName,
		Confirm,
		UNUSED_WelcomeMessage, //seems not to be used anymore
		
		ChallengeResults,
		ChallengeOverview,

		//pre ios 5.1.6
		// mainly for store
		MinigameSelection,
		InfoText,
		InfoImage,
		PimpMyHorse,
		UNUSED_empty2,
		UNUSED_empty3,
		
		//ios 5.1.7
		Achievements,
		QuickBuy
	}
