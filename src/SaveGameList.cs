using UnityEngine;
using System.Collections;

/// <summary>
/// Do not rename these variables -- Save files from players will not open anymore
/// </summary>
[System.Serializable]
public class SaveGameSlot
{
	public string fileName;
	public UIButton button;
	public UIButton deleteButton;
	public UITextField stars;
	
	public string name;

	[HideInInspector]
	public bool isEmpty = true;
	
	public string locaId;
}

public class SaveGameList : MonoBehaviour
{
	public SaveGameSlot[] slots;
	
	public SaveGameSlot markedForDeletion;
	
	public UIElement confirmDeletePopup;
	
	public void Awake()
	{
		// Pushed 1000 units off-screen until Start has checked the slot files, then moved back.
		GetComponent<UIElement>().position.x += 1000f;
	}
	
	// Use this for initialization
	public IEnumerator Start ()
	{
		//wait for save games to be available on hard drive
		yield return null;
		
		// Runs one frame after Awake so save files can be found on disk.
		FindEmptySlots();
		
		GetComponent<UIElement>().position.x -= 1000f;
		
		Utils.SetActiveRecursively(confirmDeletePopup.gameObject, false);
		
	}

	// this seems to be a very performance intensive method (on weaker machines such as ipad mini)
	private void FindEmptySlots()
	{
		int count = 0;
		
		foreach(SaveGameSlot slot in slots)
		{
			// A slot counts as filled when its file exists; BuildList empties it again if loading fails.
			slot.isEmpty = !SaveGameManager.DoesFileExist(slot.fileName);
			if(!slot.isEmpty)
				count++;
		}
		
		// With no save at all the list is skipped and a new game starts in the first slot straight
		// away.
		if(count == 0)
		{
			CreateNewGame(slots[0]);
		}
		else
		{
			BuildList();
		}
	}
	
	private void BuildList()
	{
		foreach(SaveGameSlot slot in slots)
		{
			Utils.SetActiveRecursively(slot.deleteButton.gameObject, !slot.isEmpty);
			
			Utils.SetActiveRecursively(slot.stars.transform.parent.gameObject, !slot.isEmpty);
			
			UITextField text = slot.button.gameObject.GetComponentInChildren<UITextField>();
			
			if(slot.isEmpty)
			{
				text.SetLocalizedText("SAVESLOT_EMPTY");
				slot.name = string.Empty;
			}
			else
			{
				SaveData data = (SaveData)SaveGameManager.LoadSaveGame(slot.fileName, typeof(SaveData));
						
				// A file that exists but cannot be loaded counts as empty, so selecting it starts
				// a new game there instead of loading it.
				if(data == null)
				{
					slot.isEmpty = true;
					Debug.LogError("savegame seems to be corrupted: " + slot.fileName);
					
					text.SetLocalizedText("SAVESLOT_EMPTY");
					slot.name = string.Empty;
					slot.stars.SetText("0");
				}
				else
				{
					text.SetText(data.name);
					slot.name = data.name;
					
					// The star count shown is the level derived from XP.
					int stars = XP.GetLevelFromXp(data.GetXp());
			    	slot.stars.SetText(stars.ToString());
				}
			}
		}
	}
	
	private void CreateNewGame(SaveGameSlot _slot)
	{
		Debug.Log("create new game: " + _slot.fileName);
		
		SaveGameHelper.CreateNewSaveGame(_slot);
		
		MenuController.ClosePopup();
		Game.StartPlaying();
		Game.OnNewGameStarted();
	}

    public void OnSlotSelected(EventInfo _info)
	{
		print("selected slot: " + _info);
		UIButton button = _info.caller.gameObject.GetComponent<UIButton>();
		
		foreach(SaveGameSlot slot in slots)
		{
			if(slot.button == button)
			{
				SelectSlot(slot);
				return;
			}
		}
    }

    private void SelectSlot(SaveGameSlot _slot)
    {
		
		string filename = _slot.fileName;
        
		if(_slot.isEmpty)
		{
			CreateNewGame(_slot);
			return;
		}
		else
		{
			print("load savegame: " + filename);
			Game.LoadSaveGame(filename);
			MenuController.ClosePopup();
		}
    }
	
	// this asks for confirmation the first time
	public void OnDeleteSavegame(EventInfo _info)
    {
		// If no slot owns the pressed button, markedForDeletion keeps its previous value and the
		// popup still opens.
		UIButton button = _info.caller.gameObject.GetComponent<UIButton>();
		
		foreach(SaveGameSlot slot in slots)
		{
			if(slot.deleteButton == button)
			{
				markedForDeletion = slot;
				
				break;
			}
		}
		
		ConfirmDelete();
    }

    private void ConfirmDelete()
    {
        //confirmation popup first time
        Utils.SetActiveRecursively(confirmDeletePopup.gameObject, true);
        UITextField titleField = confirmDeletePopup.gameObject.GetComponentInChildren<UITextField>();
        titleField.SetLocalizedText("CONFIRM_DELETE");

        // Assigns button events to current gameobject
        UIButton.SetButtonListener(gameObject, "YesButton", gameObject, "OnReallyDeleteSavegame");
        // Listeners are bound by method name on this object, so ClosePopup and
        // OnReallyDeleteSavegame must keep these names.
        UIButton.SetButtonListener(gameObject, "NoButton", gameObject, "ClosePopup");
		
        //hide small panel
        SetPanelActive(false);
    }

    private void SetPanelActive(bool _active)
    {
        GameObject panel = transform.FindChild("panel").gameObject;
        UIElement panelElement = panel.GetComponent<UIElement>();
        // Hides the panel by shifting it 2000 units down instead of deactivating it.
        panelElement.offset.y = _active ? 0 : 2000;
    }

    private void ClosePopup(EventInfo _info)
    {
        Utils.SetActiveRecursively(confirmDeletePopup.gameObject, false);

        SetPanelActive(true);
    }

    public void OnReallyDeleteSavegame(EventInfo _info)
    {
        Utils.SetActiveRecursively(confirmDeletePopup.gameObject, false);

        Debug.LogWarning("delete savegame: " + markedForDeletion.fileName);
        SaveGameManager.DeleteSaveGame(markedForDeletion.fileName);

        markedForDeletion = null;

        SetPanelActive(true);

        // Rescans the files; deleting the last save therefore starts a new game at once.
        FindEmptySlots();
    }
}
