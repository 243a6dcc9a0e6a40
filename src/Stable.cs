/*
 * Builds the stable room and drives it from the camera. Start spawns three boxes along the z axis,
 * puts each slot's horse in them, links neighbouring boxes for swiping and shows a first-visit
 * popup once per save. Each frame Update turns the camera's current target into a State, and
 * SetState runs OnStateChanged only when that state changes. OnStateChanged selects the box's
 * horse, then opens either the quick-buy or the minigame-selection popup and toggles the box
 * colliders. A stroke game starts from a minigame button through OnStartStroking, and StopStroking
 * ends it, possibly chaining a follow-up game after one second.
 */
using System.Linq;
using UnityEngine;
using System.Collections;

public class Stable : HouseInside
{
	/// <summary>
	/// States come from the camera: Moving whenever the camera has not reached its target,
	/// otherwise GetState decides.
	/// </summary>
	enum State
	{
		None,
		Moving,
		RoomOverview,
		AtBox,
		StrokeGameActive,
		TempTarget,
	}

	/// <summary>
	/// Starting at RoomOverview means the first Update at the start camera causes no transition, so
	/// OnStateChanged does not run on entry.
	/// </summary>
	State state = State.RoomOverview;

	public GameObject strokePrefab;
	public GameObject boxPrefab;

	StrokeMinigame strokeGame;
	const int maxBoxes = 3;
	GameObject[] boxes;

	/// <summary>
	/// Camera target from before a stroke game started, restored by StopStroking; null when no game
	/// was started from a button.
	/// </summary>
	CameraTarget lastCamTarget;
	/// <summary>
	/// Set on entering AtBox; StartStroking parents the minigame to this box.
	/// </summary>
	CameraTarget currentBox;
	bool isAtTarget;
	CameraControl cc;

	protected override void Start ()
	{
		base.Start ();

		FlurryHandler.LogEvent("enter_stable");
		cc = CameraControl.GetInstance();
		boxes = new GameObject[maxBoxes];
		GameObject dynamicRoot = transform.Find("world_dynamic").gameObject;
		for (int i = 0; i < boxes.Length; i++)
		{
			GameObject box = (GameObject) Instantiate(boxPrefab);
			boxes[i] = box;
			box.name = "box_" + i;
			Vector3 pos = Vector3.zero;
			// Spreads boxes 5 units apart: i=0 gives z=5, i=1 gives 0, i=2 gives -5.
			pos.z = (1-i)*5;
			box.transform.position = pos;
			box.transform.parent = dynamicRoot.transform;
		}
		// Runs as its own loop so every box exists before SpawnHorseInBox indexes into boxes.
		for (int i = 0; i < boxes.Length; i++)
		{
			SpawnHorseInBox(i);
		}
		for (int i = 0; i < boxes.Length; i++)
		{
			SwipeBehaviorZoomTo sb = boxes[i].AddComponent<SwipeBehaviorZoomTo>();
			sb.overviewTarget = startCamera;
			
			GameObjectLinkedList link = boxes[i].AddComponent<GameObjectLinkedList>();
			// The i == 0 branch reads boxes[1], so this needs at least two boxes; with three, box
			// 1 gets both prev and next.
			if (i == 0)
			{
				link.next = boxes[1];
			}
			else if (i == boxes.Length-1)
			{
				link.prev = boxes[boxes.Length-2];
			}
			else
			{
				link.prev = boxes[i-1];
				link.next = boxes[i+1];
			}
		}
		if (!Game.GetSaveData().hasSeenStable)
		{
			var popup = InfoTextPopup.ShowPopup();
			popup.Setup(Portrait.Stable,"NPC_FirstVisitStable");
			Game.GetSaveData().hasSeenStable = true;
		}
	}

	void SpawnHorseInBox(int _slot)
	{
		var prefab = HorseManager.GetHorsePrefabForSlot(_slot);
		if (prefab == null)
		{
			Debug.LogError("horse prefab not found for slot="+_slot);
			return;
		}
		HorsePrefab nuHorse= (HorsePrefab) Instantiate(prefab);
		nuHorse.transform.parent = boxes[_slot].transform;
		nuHorse.transform.localPosition = Vector3.zero;
		AnimationQueue queue = nuHorse.horseStable.GetComponent<AnimationQueue>();
		queue.QueueAnimationSet("idle");
		string clipName = nuHorse.horseStable.animation.clip.name;
		AnimationState clip = nuHorse.horseStable.animation[clipName];
		// Offsets the idle clip phase per slot, so the horses are not in step: slot 1 of 3 starts
		// one third into the clip.
		clip.time = clip.length * _slot / boxes.Length;
		
		Destroy(nuHorse.horseRide.gameObject);
	}

	State GetState(CameraTarget _target)
	{

		// Checks run in order: an open info-text popup freezes the current state, and a box name
		// wins over an active stroke game.
		Popup popup = Game.GetMenuController().GetPopup();
		if (popup != null && popup.type == PopupType.InfoText)
		{
			return state;
		}
		if (_target == startCamera)
		{
			return State.RoomOverview;
		}
		if (_target.name.IndexOf("box_") != -1)
		{
			return State.AtBox;
		}
		if (strokeGame != null)
		{
			return State.StrokeGameActive;
		}
		if (_target == cc.tempTarget)
		{
			return State.TempTarget;
		}
		Debug.LogError("cannot determine state for cameratarget="+ _target);
		return State.None;
	}

	void SetState(State _state)
	{
		if (state == _state) return;
		Debug.Log("change state: "+ state +" -> "+ _state);
		// OnStateChanged runs before the field is updated, so during that call state still holds
		// the old value.
		OnStateChanged(state, _state);
		state = _state;
	}

	void OnStateChanged(State _lastState, State _newState)
	{
		if (_newState == State.Moving)
		{
			Popup popup = Game.GetMenuController().GetPopup();
			if (popup != null)
			{
				if (popup.type == PopupType.MinigameSelection ||
				    popup.type == PopupType.QuickBuy)
				{
					Debug.Log("close minigame popup");
					MenuController.ClosePopup();
				}
			}
		}
		else if (_newState == State.AtBox)
		{
			string name = cc.currentTarget.name;
			// Takes the last character as the slot, so "box_2" gives 2; this holds only for
			// single-digit box indexes.
			string slot = name.Substring(name.Length-1);
			int nSlot = int.Parse(slot);
			Debug.Log("selecting box: "+ nSlot);
			HorseManager.SelectHorse(nSlot);
			currentBox = cc.currentTarget;
			// After SelectHorse(nSlot), a horse whose slot differs from nSlot means this box has
			// no horse of its own.
			bool boxIsEmpty = HorseManager.GetHorse().slot != nSlot;
			Debug.Log("box empty="+ boxIsEmpty);
			if (boxIsEmpty)
			{
				Debug.Log("show quickbuy popup for empty box");
				MenuController mc = Game.GetMenuController();
				mc.ShowPopup(PopupType.QuickBuy, PopupBehavior.SkipIfAlreadyPresent);
				Popup popup = mc.GetPopup();
				if (popup != null)
				{
					QuickBuyPopup qbp = popup.GetComponent<QuickBuyPopup>();
					qbp.SetupPopup(InAppType.Pony);
					Transform contBtn = Utils.FindTransformInChildren(qbp.transform, "ContinueButton");
					Destroy(contBtn.gameObject);

				}
			}
			else
			{
				Game.GetMenuController().ShowPopup(PopupType.MinigameSelection, PopupBehavior.ReopenIfAlreadyPresent);
				// Box colliders stay off while the selection popup is open and come back on
				// RoomOverview, on back, or when stroking ends without a follow-up.
				SetCollidersEnabled(false);
			}
		}
		else if (_newState == State.RoomOverview)
		{
			Debug.Log("restore boxes colliders after swiping up from a box");
			SetCollidersEnabled(true);
		}
	}

	void Update()
	{
		CameraTarget target = cc.currentTarget;
		bool atTarget = cc.IsAtTarget(target);
		if (!atTarget)
		{
			SetState(State.Moving);
		}
		else
		{
			SetState(GetState(target));
		}
	}

	public override void OnBack ()
	{
		Debug.LogWarning("OnBack at state="+ state +" with strokeGame="+ strokeGame);
		var popup = Game.GetMenuController().GetPopup();
		// Back is ignored while any popup other than minigame selection or quick-buy is open.
		if (popup != null && popup.type != PopupType.MinigameSelection && 
		    popup.type != PopupType.QuickBuy)
		{
			Debug.LogWarning("blocked OnBack because popup is open");
			return;
		}

		if (strokeGame != null)
		{
			Debug.LogWarning("stop stroking by back button");
			StopStroking(true);
		} 
		else if (state == State.AtBox || state == State.Moving || state == State.TempTarget)
		{
			// Cancels a pending StartStrokingDelayed, so no follow-up game starts after leaving
			// the box.
			StopAllCoroutines();
			MenuController.ClosePopup();
			SetCollidersEnabled(true);
			cc.UseTempTargetNow();
			cc.SetTarget(startCamera.gameObject);
		} 
		else
		{
			RenvefenUpsight.ShowPlacement("stall_verlassen");
			Game.ShowFarmOverview();
		}
	}

	void StartStroking(MinigameType _gameType)
	{
		GameObject prefab = (GameObject) Instantiate(strokePrefab);
		strokeGame = prefab.GetComponent<StrokeMinigame>();
		strokeGame.transform.parent = currentBox.transform;
		strokeGame.transform.localPosition = Vector3.zero;
		HorsePrefab horse = currentBox.GetComponentInChildren<HorsePrefab>();

		strokeGame.SetGameType(_gameType, horse, currentBox);
	}

	IEnumerator StartStrokingDelayed(MinigameType _minigameType)
	{
		yield return new WaitForSeconds(1f);
		StartStroking(_minigameType);
	}

	void SetCollidersEnabled(bool _enabled)
	{
		for (int i=0; i < boxes.Length; i++)
		{
			BoxCollider[] colls = boxes[i].GetComponentsInChildren<BoxCollider>(true);
			for (int j=0; j < colls.Length; j++)
			{
				colls[j].enabled = _enabled;
			}
		}
	}

	public void StopStroking()
	{
		StopStroking(false);
	}

	/// <summary>
	/// The back button passes true, so the current game's follow-up is not chained.
	/// </summary>
	void StopStroking(bool _ignoreFollowUp)
	{
		bool followUp = false;
		if (strokeGame != null && !_ignoreFollowUp)
		{
			followUp = strokeGame.currentVariation.followUp;
		}
		if (lastCamTarget != null)
		{
			cc.UseTempTargetNow();
			// With a follow-up, lastCamTarget is kept so the last game in the chain can still
			// return the camera to it.
			if (!followUp)
			{
				cc.SetTarget(lastCamTarget.gameObject);
				lastCamTarget = null;
			}
		}
		if (strokeGame != null)
		{
			// Read before the destroy below, since the variation is reached through the minigame.
			MinigameType followUpType = strokeGame.currentVariation.followUpType;
			DestroyImmediate(strokeGame.gameObject, true);
			strokeGame = null;
			if (followUp)
			{
				StartCoroutine(StartStrokingDelayed(followUpType));
			}
			else
			{
				SetCollidersEnabled(true);
			}
			
		}
	}

	public void OnStartStroking(EventInfo _info)
	{
		MinigameButton minigameButton = _info.caller.GetComponent<MinigameButton>();

		// Recorded before StartStroking moves the camera to the minigame's own camera target.
		lastCamTarget = CameraControl.GetInstance().currentTarget;
		MenuController.ClosePopup();
		StartStroking(minigameButton.minigameType);
	}

	public void FinalizeQuickBuy()
	{
		MenuController.ClosePopup();
		HorseManager.AddHorse(HorseType.PremiumPony);
		// The bought pony is spawned into box 2.
		SpawnHorseInBox(2);
		if (state == State.AtBox)
		{
			// Resetting to None makes SetState rerun the AtBox branch, so the box is checked again
			// and now shows minigame selection.
			state = State.None;
			SetState(State.AtBox);
		}

	}
}
