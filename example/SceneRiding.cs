// The host's riding levels, courses and challenge popups (see Scene.cs).
using UnityEngine;

public static partial class Scene
{
	/// <summary>The courses: an active root whose inactive children are the GateChallenge templates.</summary>
	static GameObject Challenges()
	{
		// The courses are named in call order, so the calls below give course_0 through course_6.
		GameObject root = Go("challenges", null);
		// The arguments are group, energy cost, target seconds, whether it needs unlocking, and
		// one walk type per gate. The second Ridinghall course costs 10 energy, targets 15 s,
		// needs unlocking and has a Trod gate then a Gallop gate.
		Course(root, ChallengeGroup.Ridinghall, 10, 20, false, WalkType.All, WalkType.All);
		Course(root, ChallengeGroup.Ridinghall, 10, 15, true, WalkType.Trod, WalkType.Gallop);
		Course(root, ChallengeGroup.Ridinghall, 60, 20, false, WalkType.All, WalkType.All);
		Course(root, ChallengeGroup.Outdoor, 10, 20, false, WalkType.Strode, WalkType.Trod, WalkType.Gallop);
		Course(root, ChallengeGroup.Outdoor, 10, 20, true, WalkType.Gallop, WalkType.Gallop);
		Course(root, ChallengeGroup.Freeride, 0, 30, false, WalkType.All, WalkType.All);
		Course(root, ChallengeGroup.ChallengePack, 10, 20, false, WalkType.Strode, WalkType.All);
		return root;
	}

	static void Course(GameObject _root, ChallengeGroup _group, float _energy, float _targetTime, bool _needsUnlock, params WalkType[] _gates)
	{
		// The name uses the child count before this course is added: the first gets course_0.
		GateChallenge course = Add<GateChallenge>("course_" + _root.transform.childCount, _root);
		course.challengeGroup = _group;
		course.energyCost = _energy;
		course.targetTimeSeconds = _targetTime;
		course.needsUnlock = _needsUnlock;
		course.overviewImage = new Texture2D(64, 64);
		for (int i = 0; i < _gates.Length; i++)
		{
			Gate gate = Add<Gate>("gate_" + i, course.gameObject);
			// Gates stand 8 units apart on z: gate_0 at 8 and gate_1 at 16.
			gate.transform.localPosition = new Vector3(0, 0, 8 * (i + 1));
			// Each trigger is a 6x4x2 box raised by 1.
			gate.triggerBox = Box(gate.gameObject, new Vector3(6, 4, 2));
			gate.triggerBox.center = new Vector3(0, 1, 0);
			// Each gate allows exactly one walk type, and its message id follows from it: Gallop
			// gives "GATE_MSG_GALLOP".
			gate.allowedWalkTypes = new[] { _gates[i] };
			gate.messageLocaId = "GATE_MSG_" + _gates[i].ToString().ToUpper();
			gate.soundPassedGate = ESound.GatePassed;
			gate.soundFailedGate = ESound.GateFailed;
			gate.arrowsToGate = Go("arrows", gate.gameObject);
		}
		// Because the course is inactive, FindActive and Host.Screen skip it and all its gates.
		course.gameObject.SetActive(false);
	}

	static GameObject RidingLevel(string _name, ChallengeGroup _group)
	{
		RidingHall hall = LevelRoot<RidingHall>(_name);
		GameObject root = hall.gameObject;
		hall.challengeGroup = _group;
		hall.messageText = Text("message", root);
		GameObject horse = Go("horse", root, typeof(AccelerometerAxis));
		RidingHorse riding = horse.AddComponent<RidingHorse>();
		riding.rider = Go("rider", horse);
		riding.ui = Go("rideUi", root);
		CameraSwitch cameras = Go("rideCameras", root).AddComponent<CameraSwitch>();
		cameras.cameras = new Camera[3];
		// The rideCameras object gets three cameras, rideCam0 to rideCam2.
		for (int i = 0; i < 3; i++)
			cameras.cameras[i] = Add<Camera>("rideCam" + i, cameras.gameObject);
		// The button's listener targets the rideCameras object, which holds the CameraSwitch.
		Button("CameraButton", riding.ui, "OnNextCam", cameras.gameObject);
		hall.horse = riding;
		return root;
	}

	static ChallengeSlot SlotPrefab()
	{
		// This slot prefab is built once and shared by the overview and results popups.
		GameObject root = Go("ChallengeSlot", null, typeof(UIElement), typeof(UIButton), typeof(EventListener));
		ChallengeSlot slot = root.AddComponent<ChallengeSlot>();
		slot.numberText = Text("number", root);
		slot.overview = Add<UITexture>("overview", root);
		slot.timeText = Text("time", root);
		slot.lastTimeText = Text("lastTime", root);
		slot.timeIcon = Add<UIElement>("timeIcon", root);
		// The star texts star1 to star3 are not assigned to any ChallengeSlot field.
		for (int i = 1; i <= 3; i++)
			Text("star" + i, root, "*");
		slot.medal = Text("medal", root, "MEDAL");
		slot.energyGood = Text("energyGood", root, "energy ok");
		slot.energyBad = Text("energyBad", root, "energy low");
		slot.arrow = Text("arrow", root, ">");
		return slot;
	}

	static void ChallengePopups()
	{
		ChallengeSlot slot = SlotPrefab();
		Popup overview = PopupPrefab(PopupType.ChallengeOverview, false);
		overview.gameObject.AddComponent<ChallengeOverviewPopup>().elementPrefab = slot;

		GameObject results = PopupPrefab(PopupType.ChallengeResults, false).gameObject;
		ChallengeResultsPopup popup = results.AddComponent<ChallengeResultsPopup>();
		popup.slotPrefab = slot;
		popup.slotContainer = Go("slotContainer", results).transform;
		InfoText(Go("tip", results));
		Button("BackButton", results, "BackToChallengeOverview");
	}
}
