// The host's scene and prefabs, built in code as the scene and prefab files would hold them: only the
// objects, components and children that the code looks up. Art is blank placeholders.
using System;
using UnityEngine;

public static partial class Scene
{
	/// <summary>
	/// One load/save slot is built per file name, so the number of entries sets the number of
	/// slots.
	/// </summary>
	public static readonly string[] saveFiles = { "savegame_0.xml", "savegame_1.xml", "savegame_2.xml" };

	public static void Build()
	{
		// The layer numbers are registered before any prefab or level is built.
		Engine.layers["PropsSmall"] = 8;
		Engine.layers["PropsLarge"] = 9;
		// Each horse prefab is registered as a resource under "horses/" plus its type name.
		foreach (HorseType type in new[] { HorseType.BigBrownHorse, HorseType.BigWhiteHorse, HorseType.PremiumPony })
			Engine.RegisterResource("horses/" + type, HorsePrefab(type));
		// Popups and Levels only register prefabs and level builders; the loads below are what put
		// objects in the scene.
		Popups();
		Levels();

		Engine.Load(MenuRoot());
		Engine.Load(Go("HUDFPS", null, typeof(HUDFPS)));
		Engine.Load(Store());
		Engine.Load(MainCamera());
		Engine.Load(Go("particle_leaves", null, typeof(ParticleSystem)));
		Engine.Load(Challenges());
		Engine.Load(GameRoot());
	}

	// --- helpers

	static GameObject Go(string _name, GameObject _parent, params Type[] _components)
	{
		// The components are added in the order given, after the object is created under _parent.
		GameObject obj = Engine.Prefab(_name, _parent);
		foreach (Type type in _components)
			obj.AddComponent(type);
		return obj;
	}

	static T Add<T>(string _name, GameObject _parent) where T : Component
	{
		return Engine.Prefab(_name, _parent).AddComponent<T>();
	}

	static UITextField Text(string _name, GameObject _parent, string _text = "")
	{
		UITextField field = Add<UITextField>(_name, _parent);
		field.text = _text;
		return field;
	}

	/// <summary>
	/// Every button gets an EventListener naming its callback, plus a "label" text child that
	/// defaults to the button name; Host.Describe reads that child.
	/// </summary>
	static UIButton Button(string _name, GameObject _parent, string _callback, GameObject _target = null, string _label = null)
	{
		UIButton button = Add<UIButton>(_name, _parent);
		EventListener listener = button.gameObject.AddComponent<EventListener>();
		listener.callback = _callback;
		listener.target = _target;
		Text("label", button.gameObject, _label ?? _name);
		return button;
	}

	static CameraTarget Target(string _name, GameObject _parent, Vector3 _pos)
	{
		CameraTarget target = Add<CameraTarget>(_name, _parent);
		target.transform.localPosition = _pos;
		return target;
	}

	static BoxCollider Box(GameObject _obj, Vector3 _size)
	{
		BoxCollider box = _obj.AddComponent<BoxCollider>();
		box.size = _size;
		return box;
	}

	/// <summary>A pausing popup has no slide animation: OnClosePopup waits for it in scaled time.</summary>
	static Popup PopupPrefab(PopupType _type, bool _close = true, bool _pause = false)
	{
		// A popup root is named "Popup" plus its type, sits at (512,384) and is registered as
		// "popups/Popup" plus its type.
		GameObject root = Go("Popup" + _type, null, typeof(UIElement));
		root.GetComponent<UIElement>().position = new Vector2(512, 384);
		if (!_pause)
			root.AddComponent<UIAnimation>();
		Popup popup = root.AddComponent<Popup>();
		popup.type = _type;
		popup.pauseOnOpen = _pause;
		// The close button is optional; popups built with _close false need their own buttons to
		// close.
		if (_close)
			Button("CloseButton", root, "OnClosePopup");
		Engine.RegisterResource("popups/Popup" + _type, root);
		return popup;
	}

	static void Level(string _name, Func<GameObject> _builder)
	{
		// The builder is called inside the lambda, so each load of the level builds fresh objects.
		Engine.RegisterLevel(_name, () => Engine.Load(_builder()));
	}

	static T LevelRoot<T>(string _name) where T : Level
	{
		T level = Add<T>(_name, null);
		// Every level root gets a startCamera child at local (0,20,-30).
		level.startCamera = Target("startCamera", level.gameObject, new Vector3(0, 20, -30));
		return level;
	}
}
