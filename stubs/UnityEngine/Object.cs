// Stand-in for Unity 4's UnityEngine.Object (fake null, Instantiate, Destroy, Find), attributes and Debug, for a console host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal string m_name = "";
		internal bool destroyed;

		public string name
		{
			get => this is Component c ? c.gameObject.m_name : m_name;
			set { if (this is Component c) c.gameObject.m_name = value; else m_name = value; }
		}

		/// <summary>A destroyed object equals null, as in Unity.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : (object)a == b;
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o == null ? destroyed : o is Object ob && this == ob;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

		public static Object Instantiate(Object original) => Cloner.Instantiate(original, false, false, Vector3.zero, Quaternion.identity);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, false, true, position, rotation);
		public static void Destroy(Object obj, float t = 0) { if (obj) Scene.destroys.Add(new KeyValuePair<float, Object>(Time.time + t, obj)); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Scene.DestroyNow(obj);

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		/// <summary>Components (or GameObjects) on active scene objects.</summary>
		public static Object[] FindObjectsOfType(Type type) =>
			Scene.Live().SelectMany(go => new Object[] { go }.Concat(go.components)).Where(type.IsInstanceOfType).ToArray();

		internal Object ShallowCopy() => (Object)MemberwiseClone();
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Debug
	{
		/// <summary>
		/// The context argument is ignored in this stub and the line goes to the console and
		/// Engine.log; Unity uses the context to link the message to that object in the editor.
		/// </summary>
		public static void Log(object message, Object context = null) => Write("", message);
		public static void LogWarning(object message, Object context = null) => Write("Warning: ", message);
		public static void LogError(object message, Object context = null) => Write("Error: ", message);
		static void Write(string prefix, object message)
		{
			string line = prefix + (message ?? "Null");
			Console.Out.WriteLine(line);
			Engine.log.Add(line);
		}
	}

	/// <summary>Instantiate: copies a hierarchy and its components with their serialized fields; references into the copied hierarchy point at the copies.</summary>
	static class Cloner
	{
		static readonly Assembly engine = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, bool keepName, bool setPose, Vector3 pos, Quaternion rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)src == null)
			{
				// Objects that are neither GameObjects nor Components get a member-by-member copy
				// here that shares every referenced object; Unity clones them through
				// serialization.
				Object copy = original.ShallowCopy();
				copy.m_name += "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Build(src, null, map);
			foreach (KeyValuePair<object, object> kv in map.ToList())
			{
				if (kv.Key is Behaviour b) ((Behaviour)kv.Value).m_enabled = b.m_enabled;
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
			}
			root.m_name = keepName ? src.m_name : src.m_name + "(Clone)";
			root.transform.localPosition = setPose ? pos : src.transform.position;
			root.transform.localRotation = setPose ? rot : src.transform.rotation;
			Scene.Refresh(root);
			return (Object)map[original];
		}

		static GameObject Build(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(s.m_name) { tag = s.tag, layer = s.layer, m_active = s.m_active };
			Transform t = g.transform;
			map[s] = g;
			map[s.transform] = t;
			if ((object)parent != null) { t.p = parent; parent.children.Add(t); }
			t.localPosition = s.transform.localPosition;
			t.localRotation = s.transform.localRotation;
			t.localScale = s.transform.localScale;
			foreach (Component c in s.components.Where(c => !(c is Transform)))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(n);
				map[c] = n;
			}
			foreach (Transform ch in s.transform.children) Build(ch.gameObject, t, map);
			return g;
		}

		/// <summary>Game types: Unity's serialized fields (public or [SerializeField], not [NonSerialized]/readonly, of a serializable type). Engine types: all fields but [NonSerialized].</summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && (t.Assembly == engine
						|| (f.IsPublic && !f.IsInitOnly || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)))
						f.SetValue(dst, Copy(f.GetValue(src), map));
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == engine) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return PlainClass(t);
		}

		static bool PlainClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;

		static object Copy(object v, Dictionary<object, object> map)
		{
			object c;
			if (v is Object o) return map.TryGetValue(o, out c) ? c : o;
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Copy(e, map));
				return n;
			}
			if (t.Assembly == engine ? t.IsValueType : !PlainClass(t)) return v;
			c = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, c, map);
			return c;
		}
	}
}
