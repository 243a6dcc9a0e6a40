// Host side of the Unity 4 stand-in for a console host: frames, input, time, assets and levels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public static float step = 0.05f;
		public static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		public static Vector3 acceleration, mousePosition;
		public static bool quit;
		public static string persistentDataPath;
		public static Dictionary<string, int> layers = new Dictionary<string, int>();
		public static List<string> log = new List<string>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static List<string> pendingLevels = new List<string>();
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>();

		public static void Reset()
		{
			Scene.Clear();
			resources.Clear(); levels.Clear(); pendingLevels.Clear();
			keysHeld.Clear(); pressed.Clear(); keysDown.Clear(); wasHeld.Clear();
			acceleration = mousePosition = Vector3.zero;
			Time.timeScale = 1;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			LightmapSettings.lightProbes = null;
			Random.rng = new System.Random(0);
			quit = false;
			log.Clear();
		}

		public static GameObject Prefab(string _name, GameObject _parent = null)
		{
			GameObject go = new GameObject(_name);
			if ((object)_parent == null) go.asset = true;
			else { go.transform.p = _parent.transform; _parent.transform.children.Add(go.transform); }
			return go;
		}

		public static void RegisterResource(string _path, Object _asset) => resources[_path] = _asset;
		public static void RegisterLevel(string _name, Action _builder) => levels[_name] = _builder;
		public static GameObject Load(GameObject _prefab) => (GameObject)Cloner.Instantiate(_prefab, true, false, Vector3.zero, Quaternion.identity);

		public static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			keysDown.UnionWith(pressed);
			foreach (KeyCode k in keysHeld) if (!wasHeld.Contains(k)) keysDown.Add(k);
			pressed.Clear();

			Scene.RunStarts();
			Scene.RunUpdates();
			foreach (GameObject go in Scene.Live())
				foreach (Component c in go.components)
					if (c is Animation a && a.enabled) a.Advance(Time.deltaTime);
			Scene.RunCoroutines(false);
			Scene.RunCoroutines(true);
			Scene.RunDestroys();
			string[] load = pendingLevels.ToArray();
			pendingLevels.Clear();
			foreach (string level in load) levels[level]();

			keysDown.Clear();
			wasHeld = new HashSet<KeyCode>(keysHeld);
		}

		public static void PressKey(KeyCode _key) => pressed.Add(_key);
		public static void Click(GameObject _go) => Scene.Click(_go);
		public static List<GameObject> SceneRoots() => Scene.objects.FindAll(go => (object)go.transform.p == null && !go.asset);
	}

	public static class Time
	{
		/// <summary>
		/// In this stub deltaTime is always Engine.step times timeScale, set once per Frame call,
		/// whereas Unity measures the real length of each frame.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
		/// <summary>
		/// Grows by exactly Engine.step per Frame call, whatever timeScale is, rather than
		/// following wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		public static Vector3 acceleration => Engine.acceleration;
		public static Vector3 mousePosition => Engine.mousePosition;
		/// <summary>
		/// Always 0 in this stub, unlike Unity on a touch device, where it counts the current
		/// touches.
		/// </summary>
		public static int touchCount => 0;
		public static bool GetKey(KeyCode key) => Engine.keysHeld.Contains(key) || Engine.keysDown.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
	}
}
