// The host's stable level, horse prefabs and mini-game prefabs (see Scene.cs).
using UnityEngine;

public static partial class Scene
{
	static AnimationClip Clip(string _name, float _length)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = _name;
		clip.length = _length;
		return clip;
	}

	static GameObject HorsePrefab(HorseType _type)
	{
		GameObject root = Go(_type.ToString(), null);
		HorsePrefab horse = root.AddComponent<HorsePrefab>();
		horse.horseStable = Go("horseStable", root);
		Animation animation = horse.horseStable.AddComponent<Animation>();
		AnimationClip idle = Clip("idle", 2f);
		// Only idle loops; the other clips last 1.5 s with the default wrap mode, so
		// AnimationQueue moves past them once their time reaches their length.
		idle.wrapMode = WrapMode.Loop;
		animation.clip = idle;
		foreach (string set in new[] { "idle", "stroke", "brush", "wash" })
			animation.AddClip(set == "idle" ? animation.clip : Clip(set, 1.5f), set);
		// The set names match horseAnimSetName, the lower-cased minigame type, so "brush" plays
		// the brush clip.
		horse.horseStable.AddComponent<AnimationQueue>();
		horse.horseRide = Go("horseRide", root);
		horse.strokeGameStuff = StrokeStuff();
		return root;
	}

	/// <summary>The mini-game cameras in front of the horse and its hitboxes (under one Rigidbody).</summary>
	static GameObject StrokeStuff()
	{
		GameObject stuff = Go("strokeGameStuff", null);
		Target("cam_stroke", stuff, new Vector3(0, 1, -3));
		Target("cam_brush", stuff, new Vector3(0, 1.2f, -3));
		// Both hitboxes sit under one Rigidbody raised to y 1; the legs box is centred 1.5 lower.
		GameObject hitboxes = Go("hitboxes", stuff, typeof(Rigidbody));
		hitboxes.transform.localPosition = new Vector3(0, 1, 0);
		Box(Go("hitbox_body", hitboxes), new Vector3(2, 2, 2));
		Box(Go("hitbox_legs", hitboxes), new Vector3(2, 1, 2)).center = new Vector3(0, -1.5f, 0);
		return stuff;
	}

	static GameObject StableLevel()
	{
		Stable stable = LevelRoot<Stable>("_lvl_stable");
		Go("world_dynamic", stable.gameObject);

		// The box prefab has no parent and reaches the stable only through boxPrefab.
		GameObject box = Go("box", null, typeof(CameraTarget), typeof(ClickBehaviorZoomTo));
		Box(box, new Vector3(4, 4, 4)).center = new Vector3(0, 2, 0);
		// Its "bucket" child is the static model named by the Brush variation below.
		Animation bucket = Go("bucket", box, typeof(Animation)).GetComponent<Animation>();
		bucket.clip = Clip("bucket_idle", 1f);
		stable.boxPrefab = box;

		GameObject stroke = Go("StrokeMinigame", null, typeof(AudioSource));
		StrokeMinigame game = stroke.AddComponent<StrokeMinigame>();
		game.progressBar = Add<UIProgressBar>("progressBar", stroke);
		game.infoButton = Button("InfoButton", stroke, "OnInfoClicked");
		UIElement brush = Go("brush", null, typeof(GUITexture)).AddComponent<UIElement>();
		// The required XP is 0, 10 and 1000, and the cooldowns are 60, 90 and 120 s.
		game.gameVariations = new[] {
			Variation(MinigameType.Stroke, "cam_stroke", brush, 0, 60f),
			Variation(MinigameType.Brush, "cam_brush", brush, 10, 90f),
			Variation(MinigameType.Wash, "cam_stroke", brush, 1000, 120f),
		};
		// Brush chains into Wash and animates the bucket with its own fill clip.
		game.gameVariations[1].followUp = true;
		game.gameVariations[1].followUpType = MinigameType.Wash;
		game.gameVariations[1].staticModelName = "bucket";
		game.gameVariations[1].staticAni = Clip("bucket_fill", 1f);
		stable.strokePrefab = stroke;
		return stable.gameObject;
	}

	static MinigameVariation Variation(MinigameType _type, string _camera, UIElement _brush, int _requiredXP, float _cooldown)
	{
		MinigameVariation v = new MinigameVariation();
		// The name is the lower-cased type, such as "stroke", and it also serves as the animation
		// set name.
		v.name = _type.ToString().ToLower();
		v.minigameType = _type;
		v.requiredXP = _requiredXP;
		v.rewardXP = 10;
		v.rewardEnergy = 20;
		v.cooldownSeconds = _cooldown;
		v.brushImage = _brush;
		v.cameraName = _camera;
		// Only hitbox_body is listed; hitbox_legs exists but no variation names it.
		v.hitboxNames = new[] { "hitbox_body" };
		v.staticModelName = "";
		v.maxStroke = 1f;
		v.horseAnimSetName = v.name;
		v.sound = new AudioClip();
		return v;
	}

	static void MinigameSelectionPopup()
	{
		GameObject root = PopupPrefab(PopupType.MinigameSelection).gameObject;
		foreach (MinigameType type in new[] { MinigameType.Stroke, MinigameType.Brush, MinigameType.Wash })
			Button(type + "Button", root, "OnStartStroking").gameObject.AddComponent<MinigameButton>().minigameType = type;
	}
}
