/*
 * Drives the outdoor house map. On start it binds the camera to its area, starts the ambience,
 * queues first-visit messages and fades the music in. Update fades the screen as the camera moves
 * between the overview and a house, and once a house's CameraTarget is reached it tries to enter
 * that house. Entry loads the level when the house's product is available, when the house has no
 * product, or when the saddlehouse is unlocked; freeride also opens with the pony purchase, and
 * other locked houses open a quick-buy popup whose completion calls FinalizeQuickBuy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class HouseSelection : Level
{
    public House[] houses;
    public BoxCollider cameraArea;
    public GameObject saddleHouseLockGfx;
    private List<string> queuedPopups = new List<string>();

    CameraControl cc;
    bool reachedHouse;

    protected override void Start()
    {
        base.Start();

        FlurryHandler.LogEvent("enter_house_selection");

        reachedHouse = false;
        cc = CameraControl.GetInstance();
        cc.GetComponent<CameraMove>().cameraArea = cameraArea;

        // play atmosphere sound
        AtmoSoundPlayer atmoObj = GetComponentInChildren<AtmoSoundPlayer>();
        if (atmoObj != null)
        {
            atmoObj.SetActive(true);
        }

        CheckMessagePopups();

        Game.GetMenuController().musicTheme.FadeIn();
    }

    public void CheckMessagePopups()
    {
        Game.GetMenuController().ShowIngameUi();

        // The list is cleared so a repeated call does not queue earlier messages twice, and each
        // seen flag is set on the save data as its message is queued.
        queuedPopups.Clear();

        SaveData saveObj = Game.GetSaveData();

        if (!saveObj.hasSeenWelcomeMessage)
        {
            queuedPopups.Add("WELCOME_MSG");
            saveObj.hasSeenWelcomeMessage = true;
        }

        if (saveObj.GetMoney() > 0 && !saveObj.hasSeenShopMessage)
        {
            queuedPopups.Add("SADDLEHOUSE_SHOP_MSG");
            saveObj.hasSeenShopMessage = true;
        }

        if (!saveObj.hasSeenSaddleHouseUnlockMessage && saveObj.hasPurchasedDecoItem)
        {
            queuedPopups.Add("SADDLEHOUSE_UNLOCK_MSG");
            saveObj.hasSeenSaddleHouseUnlockMessage = true;

            saveObj.saddleHouseUnlocked = true;
            Debug.Log("unlocked saddlehouse");
        }

        // A save with exactly one horse gets the free second horse, so this message appears only
        // while the count is one.
        if (saveObj.horses.Length == 1)
        {
            HorseManager.AddHorse(HorseType.BigWhiteHorse);
            queuedPopups.Add("FREE_HORSE_ENABLED");
        }

        if (Game.IsProductAvailable(InAppType.Pony) && !HorseManager.HasHorse(HorseType.PremiumPony))
        {
            Debug.LogWarning("adding pony to savegame");
            HorseManager.AddHorse(HorseType.PremiumPony);
        }

        StartCoroutine(ShowMessagePopups());

        if (Game.GetSaveData().saddleHouseUnlocked)
        {
            Debug.Log("hiding lock gfx on saddlehouse...");
            saddleHouseLockGfx.SetActive(false);
        }
    }

    IEnumerator ShowMessagePopups()
    {
        Debug.Log("ShowMessagePopups: " + Utils.ListToString(queuedPopups));

        MenuController mc = Game.GetMenuController();
        for ( int i = 0; i < queuedPopups.Count; i++ )
        {
            InfoTextPopup popup = InfoTextPopup.ShowPopup();
            popup.Setup(Portrait.Farm, queuedPopups[i]);
            // Waits until the current popup is closed before opening the next one, polling about
            // once per frame.
            while (mc.GetPopup() != null)
            {
                yield return new WaitForSeconds(0.001f);
            }
        }
    }

    protected void Update()
    {
        if (!fadeFromBlackComplete || cc == null)
        {
            return;
        }

        // The alpha is one minus the camera's overview factor, clamped into 0 to 1, and entering a
        // house is only tried once this value reaches 1.
        float overviewFactor = 1f - cc.GetOverviewFactor();
        SetFadeAlpha(Mathf.Clamp01(overviewFactor));

        // not reached house => keep fading in
        if (overviewFactor < 1f)
        {
            reachedHouse = false;
            return;
        }

        // reachedHouse stays true until the factor drops below 1 again, so OnReachedHouse runs
        // once per arrival.
        if (reachedHouse)
        {
            SetFadeAlpha(0f);
            // stall fade in for the rest of camera lerp
            return;
        }


        House house = GetFocussedHouse();
        if (house != null)
        {
            reachedHouse = true;
            OnReachedHouse(house);
        }
    }

    // called after the user bought something from the store
    public void FinalizeQuickBuy()
    {
        // Repeats the entry check for the house the camera still rests on, which now succeeds if
        // the bought product has become available.
        House house = GetFocussedHouse();
        if (house != null)
        {
            FullscreenRect fr = gameObject.AddComponent<FullscreenRect>();
            fr.useOnGUI = true;
        
            OnReachedHouse(house);
        }
        else
        {
            Debug.LogError("no house is focussed, cannot enter the house after quick buy");
        }
    }


    /// <summary>
    /// Returns the first house in array order whose CameraTarget the camera is at, or null when
    /// none matches.
    /// </summary>
    House GetFocussedHouse()
    {
        foreach (House house in houses)
        {
            CameraTarget camTarget = house.GetComponent<CameraTarget>();
            if (cc.IsAtTarget(camTarget))
            {
                return house;
            }
        }
        return null;
    }

    // returns true if we can enter the house right away
    bool OnReachedHouse(House _house)
    {
        Debug.Log("reached house: " + _house.levelName);
        // A house without a level name sends the camera back to the overview.
        if (_house.levelName == string.Empty)
        {
            Debug.LogError("this house has no level assigned");
            cc.Overview();
            return false;
        }

        MenuController mc = Game.GetMenuController();

        bool isFreeRideSelection = IsRideSelection(_house);

        if (IsPremiumAvailble(_house))
        {
            Game.LoadLevel(_house.levelName);

            // The theme keeps playing into the ride selection, whose Start fades it in again.
            if (!isFreeRideSelection)
            {
                // remove theme
                mc.musicTheme.FadeOut();
            }

            return true;
        }
        else if (isFreeRideSelection && Game.IsProductAvailable(InAppType.Pony))
        {
            Debug.Log("special case: allow freeride because we have the pony");

            Game.LoadLevel(_house.levelName);
            return true;
        }
        else
        {
            // special case: saddlehouse
            if (_house.levelName == "_lvl_saddlehouse")
            {
                // The saddlehouse has no product to buy and is unlocked through a deco purchase in
                // CheckMessagePopups, so the camera returns to the overview with a notice.
                cc.Overview();
                mc.Notify(LocaManager.GetString("SADDLEHOUSE_LOCKED"));
            }
            else
            {
                ShowQuickBuyPopup(_house);
            }

            return false;
        }
    }

    void ShowQuickBuyPopup(House _house)
    {
        Debug.Log("show quick buy popup");

        MenuController mc = Game.GetMenuController();
        mc.ShowPopup(PopupType.QuickBuy, PopupBehavior.ReopenIfAlreadyPresent);
        Popup popup = mc.GetPopup();
        if (popup != null)
        {
            QuickBuyPopup quickBuyPopup = popup.GetComponent<QuickBuyPopup>();
            // Any house that reaches this point has an InAppConnection, because IsPremiumAvailble
            // returns true earlier for every other house except the saddlehouse, which is handled
            // separately.
            InAppConnection inAppConnection = _house.GetComponent<InAppConnection>();
            quickBuyPopup.SetupPopup(inAppConnection.inAppType);
        }
    }

    bool IsPremiumAvailble(House _house)
    {
        // Houses without an InAppConnection are free, except the saddlehouse, which depends on the
        // saved unlock flag.
        InAppConnection connection = _house.GetComponent<InAppConnection>();

        if (connection == null)
        {
            // handle special case
            if (_house.levelName == "_lvl_saddlehouse")
            {
                bool unlocked = Game.GetSaveData().saddleHouseUnlocked;
                Debug.Log("checking saddlehouse. unlocked=" + unlocked);
                return unlocked;
            }

            return true;
        }

        return Game.IsProductAvailable(connection.inAppType);
    }

    /// <summary>
    /// The ride selection is marked by an InAppConnection whose type is Freeride.
    /// </summary>
    bool IsRideSelection(House _house)
    {
        InAppConnection connection = _house.GetComponent<InAppConnection>();
        if (connection != null && connection.inAppType == InAppType.Freeride)
        {
            Debug.Log("clicked house is rideselection");
            return true;
        }
        else
        {
            return false;
        }
    }
}
