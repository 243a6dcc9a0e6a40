// The host's command loop: runs frames, feeds input and prints what is shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Boot resets the engine and the outside services' state, makes sure the save folder exists and
/// builds the scene.
/// </summary>
public static class Host
{
	public static void Boot(string _saveFolder)
	{
		Engine.Reset();
		// the outside services' state lives as long as the process; each boot starts it anew
		UpsightManager.unlockedRewardEvent = null;
		NewsGUI.state = News.GuiState.Action;
		System.IO.Directory.CreateDirectory(_saveFolder);
		// GetFullPath resolves a relative folder against the working directory at boot, so later
		// save paths do not depend on any later change of directory.
		Engine.persistentDataPath = System.IO.Path.GetFullPath(_saveFolder);
		Scene.Build();
		// The first command meets the scene only after ten frames have run.
		for (int i = 0; i < 10; i++)
			Engine.Frame();
	}

	/// <summary>Runs one command, each followed by a frame; returns what `screen` shows, else null.</summary>
	public static string Run(string _line)
	{
		// RemoveEmptyEntries makes repeated spaces harmless; a blank line yields no words, returns
		// null and runs no frame.
		string[] a = _line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return null;
		switch (a[0])
		{
		case "frames":
			// This loop runs one frame fewer than asked because the frame after the switch adds
			// the last one: "frames 5" runs 4 here plus 1, and "frames 1" or "frames 0" runs just
			// that single trailing frame.
			for (int i = int.Parse(a[1]); i > 1; i--)
				Engine.Frame();
			break;
		case "click":
			// A click passes three checks in order: the object is found, its UI point is on
			// screen, and its BoxCollider is not disabled. An object with no BoxCollider still
			// gets clicked.
			GameObject obj = FindActive(a[1]);
			BoxCollider box = obj != null ? obj.GetComponent<BoxCollider>() : null;
			if (obj == null)
				Console.WriteLine("no active object " + a[1]);
			else if (!OnScreen(obj.transform))
				Console.WriteLine("not on screen: " + a[1]);
			else if (box != null && !box.enabled)
				Console.WriteLine("collider off: " + a[1]);
			else
				Engine.Click(obj);
			break;
		case "key":
			// "key" is a single press, while "hold" keeps the key in keysHeld until a matching
			// "release".
			Engine.PressKey(Key(a[1]));
			break;
		case "hold":
			Engine.keysHeld.Add(Key(a[1]));
			break;
		case "release":
			Engine.keysHeld.Remove(Key(a[1]));
			break;
		case "tilt":
			// Only the x axis is set; y and z are reset to zero on each tilt.
			Engine.acceleration = new Vector3(Num(a[1]), 0, 0);
			break;
		case "drag":
			// Without a sixth word the drag moves in 5 steps.
			Drag(new Vector2(Num(a[1]), Num(a[2])), new Vector2(Num(a[3]), Num(a[4])), a.Length > 5 ? int.Parse(a[5]) : 5);
			break;
		case "screen":
			// "screen" runs its own frame before describing, then returns early, so it skips the
			// trailing frame.
			Engine.Frame();
			return Screen();
		case "quit":
			// Returns before the trailing frame; Program stops reading after this Run because it
			// checks Engine.quit.
			Engine.quit = true;
			return null;
		default:
			// An unknown command prints a notice and does not advance the engine.
			Console.WriteLine("unknown command: " + a[0]);
			return null;
		}
		// Every command that breaks out of the switch is followed by exactly one frame.
		Engine.Frame();
		return null;
	}

	static KeyCode Key(string _name)
	{
		// The key name is matched case-insensitively, so "space" and "Space" give the same
		// KeyCode; an unknown name makes Enum.Parse throw.
		return (KeyCode) Enum.Parse(typeof(KeyCode), _name, true);
	}

	static float Num(string _text)
	{
		// The invariant culture makes "0.5" parse the same whatever the machine's locale.
		return float.Parse(_text, CultureInfo.InvariantCulture);
	}

	static void Drag(Vector2 _from, Vector2 _to, int _steps)
	{
		Engine.mousePosition = _from;
		// The drag begins at _from, and one frame runs before the first move.
		FingerGestures.RaiseDragBegin(0, _from, _from);
		Engine.Frame();
		Vector2 last = _from;
		for (int i = 1; i <= _steps; i++)
		{
			// Each step lerps toward _to and reports the delta from the previous point. For
			// example, 4 steps from (0,0) to (100,0) give 25, 50, 75 and 100, each with a delta of
			// (25,0).
			Vector2 pos = Vector2.Lerp(_from, _to, (float) i / _steps);
			Engine.mousePosition = pos;
			FingerGestures.RaiseDragMove(0, pos, pos - last);
			last = pos;
			Engine.Frame();
		}
		// The end event gets no frame here; Run's trailing frame follows it.
		FingerGestures.RaiseDragEnd(0, _to);
	}

	/// <summary>The active scene object of that name ("NAME#2": the second), depth-first from the roots.</summary>
	public static GameObject FindActive(string _name)
	{
		// A name without '#' takes the first match, and "NAME#2" takes index 1 of the matches.
		string[] parts = _name.Split('#');
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject root in Engine.SceneRoots())
			FindActive(root.transform, parts[0], found);
		int index = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
		// When there are fewer matches than the requested number, the result is null.
		return index < found.Count ? found[index] : null;
	}

	static void FindActive(Transform _t, string _name, List<GameObject> _found)
	{
		// An inactive object cuts off its whole subtree, since none of its descendants is active
		// in the hierarchy.
		if (!_t.gameObject.activeInHierarchy)
			return;
		if (_t.name == _name)
			_found.Add(_t.gameObject);
		// The search is pre-order in child order, so "#n" counts matches in hierarchy order.
		foreach (Transform child in _t)
			FindActive(child, _name, _found);
	}

	/// <summary>The object's UI point (position plus offset of each UIElement up its parents) is on the screen.</summary>
	static bool OnScreen(Transform _t)
	{
		// An object with no UIElement anywhere up its chain keeps (0,0) and counts as on screen. A
		// parent at (512,384) with a child at (10,-20) gives (522,364).
		Vector2 point = Vector2.zero;
		for (Transform t = _t; t != null; t = t.parent)
			foreach (UIElement element in t.GetComponents<UIElement>())
				point += element.position + element.offset;
		// The lower bounds are inclusive and the upper bounds exclusive, so x equal to
		// Screen.width is off screen.
		return point.x >= 0 && point.x < UnityEngine.Screen.width && point.y >= 0 && point.y < UnityEngine.Screen.height;
	}

	/// <summary>The level, the open popup, the camera target, the fade, and each text and button on the screen.</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		// This needs a MenuController with a FullscreenRect child and a CameraControl instance to
		// exist.
		MenuController mc = GameObject.FindObjectOfType<MenuController>();
		Popup popup = mc.GetPopup();
		CameraControl cc = CameraControl.GetInstance();
		sb.Append("level: " + (Game.level != null ? Game.level.name : "none"));
		sb.Append(" | popup: " + (popup != null ? popup.type.ToString() : "none"));
		sb.Append(" | camera: " + (cc.currentTarget != null ? cc.currentTarget.name : "none"));
		float fade = mc.GetComponentInChildren<FullscreenRect>().color.a;
		// The fade appears only while the alpha is above zero; AppendLine ends the header line
		// either way.
		sb.AppendLine(fade > 0 ? " | fade: " + fade.ToString("0.00", CultureInfo.InvariantCulture) : "");
		foreach (GameObject root in Engine.SceneRoots())
			Describe(root.transform, sb);
		return sb.ToString();
	}

	static void Describe(Transform _t, StringBuilder _sb)
	{
		// A hidden or off-screen object drops its whole subtree from the listing.
		if (!_t.gameObject.activeInHierarchy || !OnScreen(_t))
			return;
		UIButton button = _t.GetComponent<UIButton>();
		UITextField text = _t.GetComponent<UITextField>();
		if (button != null)
		{
			Transform label = _t.Find("label");
			// The caption is shown only when the label text differs from the object name;
			// Scene.Button's default label is the name, so such a button prints as just [Name].
			string caption = label != null && label.GetComponent<UITextField>().text != _t.name ? ": " + label.GetComponent<UITextField>().text : "";
			// The button state is printed only when it is not Normal.
			_sb.AppendLine("  [" + _t.name + caption + "]" + (button.state != ButtonState.Normal ? " " + button.state : ""));
		}
		UIProgressBar bar = _t.GetComponent<UIProgressBar>();
		// A progress bar takes precedence over a text field on the same object; a fill of 0.5
		// prints as 50%.
		if (bar != null)
			_sb.AppendLine("  " + _t.name + ": " + Mathf.RoundToInt(bar.fill * 100) + "%");
		else if (text != null && text.enabled && !string.IsNullOrEmpty(text.text) && _t.name != "label")
			_sb.AppendLine("  " + _t.name + ": " + text.text);
		foreach (Transform child in _t)
			Describe(child, _sb);
	}
}
