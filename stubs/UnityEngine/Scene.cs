// Stand-in for Unity 4's scene bookkeeping (lifecycle messages, SendMessage, coroutines, Destroy), for a console host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), pendingStarts = new List<MonoBehaviour>();
		internal static List<Coroutine> running = new List<Coroutine>();
		internal static List<KeyValuePair<float, Object>> destroys = new List<KeyValuePair<float, Object>>();
		static Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		internal static void Clear()
		{
			// The old scene is torn down as on quitting: OnDisable and OnDestroy, then assets are dropped.
			foreach (GameObject root in objects.FindAll(go => (object)go.transform.p == null && InScene(go))) DestroyNow(root);
			foreach (GameObject go in objects) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
			objects.Clear(); behaviours.Clear(); pendingStarts.Clear(); running.Clear(); destroys.Clear();
		}

		internal static bool InScene(GameObject go) => !go.destroyed && !go.transform.root.gameObject.asset;
		/// <summary>Active scene objects, in creation order.</summary>
		internal static List<GameObject> Live() => objects.FindAll(go => go.activeInHierarchy && InScene(go));
		internal static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform ch in go.transform.children) Collect(ch.gameObject, list);
		}

		internal static void Refresh(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(go, all);
			foreach (GameObject g in all) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) RefreshComp(mb);
		}

		/// <summary>Brings Awake/OnEnable/OnDisable and the coroutines of a behaviour in line with its object's state.</summary>
		internal static void RefreshComp(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			if (mb.destroyed || mb.busy) return;
			if (!mb.awoken && go.activeInHierarchy && InScene(go))
			{
				mb.awoken = mb.busy = true;
				Call(mb, "Awake");
				mb.busy = false;
				if (mb.destroyed) return;
			}
			bool live = go.activeInHierarchy && InScene(go);
			if (live && mb.m_enabled && !mb.onEnabled)
			{
				mb.onEnabled = true;
				if (!mb.started && !mb.startQueued) { mb.startQueued = true; pendingStarts.Add(mb); }
				Call(mb, "OnEnable");
			}
			else if ((!live || !mb.m_enabled) && mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable");
			}
			if (!live) StopCo(mb);
		}

		internal static void RunStarts()
		{
			while (pendingStarts.Count > 0)
			{
				MonoBehaviour[] list = pendingStarts.ToArray();
				pendingStarts.Clear();
				foreach (MonoBehaviour mb in list)
				{
					mb.startQueued = false;
					if (mb.started || mb.destroyed || !mb.onEnabled) continue;
					mb.started = true;
					if (Call(mb, "Start") is IEnumerator e) StartCo(mb, e);
				}
			}
		}

		internal static void RunUpdates()
		{
			foreach (MonoBehaviour mb in behaviours.FindAll(b => b.onEnabled && b.started)) if (mb.onEnabled) Call(mb, "Update");
		}

		/// <summary>Methods of that name with at most one parameter, any visibility, the class first, then its bases.</summary>
		static List<MethodInfo> Methods(Type type, string name)
		{
			List<MethodInfo> found = new List<MethodInfo>();
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				found.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1));
			return found;
		}

		internal static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m;
			if (!cache.TryGetValue((mb.GetType(), name), out m))
				cache[(mb.GetType(), name)] = m = Methods(mb.GetType(), name).Find(x => x.GetParameters().Length == 0);
			return m == null ? null : Invoke(m, mb, null);
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (Exception e) { LogException(e); return null; }
		}

		internal static void LogException(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Debug.LogError(e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim());
		}

		internal static void Send(List<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.FindAll(g => g.activeInHierarchy))
				foreach (Component c in go.components.FindAll(c => c is MonoBehaviour))
				{
					List<MethodInfo> ms = Methods(c.GetType(), name);
					MethodInfo m = ms.Find(x => x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(value))
						?? ms.Find(x => x.GetParameters().Length == 0) ?? ms.FirstOrDefault();
					if (m == null || c.destroyed) continue;
					received = true;
					Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
				}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			List<GameObject> all = new List<GameObject>();
			GameObject go = obj as GameObject;
			if ((object)go != null) Collect(go, all);
			List<Component> comps = obj is Component oc ? new List<Component> { oc } : all.SelectMany(g => g.components).ToList();
			foreach (Component c in comps) if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
			foreach (Component c in comps) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
			if ((object)go != null && (object)go.transform.p != null) { go.transform.p.children.Remove(go.transform); go.transform.p = null; }
			obj.destroyed = true;
			foreach (GameObject g in all) { g.destroyed = true; objects.Remove(g); }
			foreach (Component c in comps)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour mb) { behaviours.Remove(mb); StopCo(mb); }
			}
		}

		internal static void RunDestroys()
		{
			foreach (KeyValuePair<float, Object> d in destroys.ToArray())
				if (Time.time >= d.Key) { destroys.Remove(d); DestroyNow(d.Value); }
		}

		internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.gameObject.activeInHierarchy || !InScene(mb.gameObject))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, routine = routine };
			running.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCo(MonoBehaviour mb) => running.FindAll(c => c.owner == (object)mb).ForEach(Finish);
		static void Finish(Coroutine co) { co.done = true; running.Remove(co); }

		static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			try
			{
				if (!co.routine.MoveNext()) { Finish(co); return; }
			}
			catch (Exception e) { LogException(e); Finish(co); return; }
			co.wait = co.routine.Current;
			if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
		}

		/// <summary>Resumes the coroutines whose yield is over: WaitForEndOfFrame ones at the end of the frame, the others a frame after their yield at the soonest.</summary>
		internal static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in running.ToArray())
			{
				if (co.done || endOfFrame != co.wait is WaitForEndOfFrame) continue;
				if (!endOfFrame && (co.frame >= Time.frameCount || co.wait is Coroutine sub && !sub.done || co.wait is WaitForSeconds && Time.time < co.until)) continue;
				Step(co);
			}
		}

		internal static void Click(GameObject go)
		{
			// All three mouse messages arrive in one call here, with no collider or pointer test;
			// in Unity OnMouseDown comes on the frame of the press, and OnMouseUp and
			// OnMouseUpAsButton come on the frame of the release.
			foreach (string msg in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" })
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && mb.onEnabled) Call(mb, msg);
		}
	}
}
