// Stand-in for Unity 4's assets, animation, audio, yields, Application, Resources and PlayerPrefs, for a console host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always reports done and full progress in this stub, whereas a Unity AsyncOperation
		/// finishes over later frames.
		/// </summary>
		public bool isDone => true;
		public float progress => 1;
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) => this.text = text;
		public string text { get; private set; }
	}
	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public sealed class LightProbes : Object { }
	public static class LightmapSettings
	{
		public static LightProbes lightProbes;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationClip() { }
		public AnimationClip(string name, float length) { m_name = name; this.length = length; }
	}

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time, speed = 1;
		public bool enabled;
		public WrapMode wrapMode;
		public float length => (object)clip == null ? 0 : clip.length;
		internal void Stop() { enabled = false; time = 0; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		AnimationClip m_clip;
		List<AnimationState> states = new List<AnimationState>();
		public WrapMode wrapMode;

		public AnimationClip clip
		{
			get { return m_clip; }
			set { m_clip = value; if ((object)value != null && this[value.name] == null) AddClip(value, value.name); }
		}
		public AnimationState this[string name] => states.Find(s => s.name == name);
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) states.Add(s = new AnimationState { name = newName, wrapMode = clip.wrapMode });
			s.clip = clip;
		}
		public bool Play(PlayMode mode = PlayMode.StopSameLayer) => (object)m_clip != null && Play(m_clip.name, mode);
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			// Every other state stops whatever the mode, since layers are not modelled here, while
			// Unity's StopSameLayer stops only states on the same layer.
			foreach (AnimationState o in states) if (o != s) o.Stop();
			if (!s.enabled) { s.time = 0; s.enabled = true; }
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) s.Stop(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Stop(); }
		public bool isPlaying => states.Exists(s => s.enabled);
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }
		public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if ((w == WrapMode.Default || w == WrapMode.Once) && (s.speed > 0 && s.time >= s.length || s.speed < 0 && s.time <= 0)) s.Stop();
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		[NonSerialized] bool playing;
		[NonSerialized] float startTime;
		/// <summary>
		/// Makes no sound and ends a non-looping clip by Time.time, which timeScale slows or stops,
		/// while Unity's playback ignores timeScale.
		/// </summary>
		public bool isPlaying => playing && (object)clip != null && (loop || Time.time - startTime < clip.length);
		public void Play() { playing = (object)clip != null; startTime = Time.time; }
		public void Stop() => playing = false;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		[NonSerialized] bool playing;
		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string persistentDataPath => Engine.persistentDataPath;
		public static string dataPath => AppContext.BaseDirectory;
		public static void Quit() => Engine.quit = true;
		public static void LoadLevelAdditive(string name)
		{
			if (Engine.levels.ContainsKey(name)) Engine.pendingLevels.Add(name);
			else Debug.LogError("Level '" + name + "' could not be loaded");
		}
	}

	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (Engine.resources.TryGetValue(path, out o)) return systemTypeInstance.IsInstanceOfType(o) ? o : null;
			// Unregistered paths load only a .txt file under a Resources folder beside the
			// program, and only as a TextAsset, whereas Unity loads any imported asset type.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || !File.Exists(file)) return null;
			return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	/// <summary>Kept in a file in the save folder, written at each change, so values last between launches.</summary>
	public static class PlayerPrefs
	{
		static string file => Path.Combine(Engine.persistentDataPath, "playerprefs.txt");
		static Dictionary<string, int> Read()
		{
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
				{
					int at = line.LastIndexOf('=');
					prefs[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
				}
			return prefs;
		}
		public static int GetInt(string key, int defaultValue = 0) { int v; return Read().TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Rewrites the whole file on each call, where Unity keeps values in memory and writes them
		/// at quit or on PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value)
		{
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pref in prefs) lines.Add(pref.Key + "=" + pref.Value);
			File.WriteAllLines(file, lines);
		}
	}
}
