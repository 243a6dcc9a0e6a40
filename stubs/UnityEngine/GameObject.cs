// Stand-in for Unity 4's GameObject, Component, Behaviour and MonoBehaviour, for a console host.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool m_active = true, asset;
		/// <summary>
		/// Any string can be assigned as a tag in this stub, unlike Unity, which throws for a tag
		/// that is not defined in the tag manager.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is accepted here, while Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_name = name;
			Attach(transform = new Transform());
			Scene.objects.Add(this);
		}

		public GameObject gameObject => this;
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public bool activeSelf => m_active;
		public bool activeInHierarchy => m_active && ((object)transform.p == null || transform.p.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (m_active == value) return;
			m_active = value;
			Scene.Refresh(this);
		}

		/// <summary>An active scene object by name, or by "a/b" path from a root.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Scene.Live())
			{
				Transform t = go.transform;
				int i = path.Length - 1;
				for (; i >= 0 && (object)t != null && t.gameObject.m_name == path[i]; i--) t = t.p;
				if (i < 0 && (path.Length == 1 || (object)t == null)) return go;
			}
			return null;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Scene.behaviours.Add(mb);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb) Scene.RefreshComp(mb);
			return c;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => components.FindAll(type.IsInstanceOfType).ToArray();
		public T[] GetComponents<T>() => Cast<T>(GetComponents(typeof(T)));
		/// <summary>Self first, then depth-first; active objects only.</summary>
		public Component GetComponentInChildren(Type type) { Component[] a = GetComponentsInChildren(type); return a.Length > 0 ? a[0] : null; }
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<GameObject> all = new List<GameObject>();
			Scene.Collect(this, all);
			List<Component> found = new List<Component>();
			foreach (GameObject go in all) if (includeInactive || go.activeInHierarchy) found.AddRange(go.GetComponents(type));
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
		static T[] Cast<T>(Component[] a) => Array.ConvertAll(a, c => (T)(object)c);

		public void SendMessage(string name, object value = null, SendMessageOptions options = 0) => Scene.Send(new List<GameObject> { this }, name, value, options);
		public void SendMessageUpwards(string name, object value = null, SendMessageOptions options = 0)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = transform; (object)t != null; t = t.p) chain.Add(t.gameObject);
			Scene.Send(chain, name, value, options);
		}
		public void BroadcastMessage(string name, object value = null, SendMessageOptions options = 0)
		{
			List<GameObject> all = new List<GameObject>();
			Scene.Collect(this, all);
			Scene.Send(all, name, value, options);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Animation animation => gameObject.animation;
		public AudioSource audio => gameObject.audio;
		public GUITexture guiTexture => gameObject.guiTexture;
		public Camera camera => gameObject.camera;
		public Collider collider => gameObject.collider;
		public Rigidbody rigidbody => gameObject.rigidbody;

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string name, object value = null, SendMessageOptions options = 0) => gameObject.SendMessage(name, value, options);
		public void SendMessageUpwards(string name, object value = null, SendMessageOptions options = 0) => gameObject.SendMessageUpwards(name, value, options);
		public void BroadcastMessage(string name, object value = null, SendMessageOptions options = 0) => gameObject.BroadcastMessage(name, value, options);
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get => m_enabled;
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour mb) Scene.RefreshComp(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled, startQueued, busy;
		public Coroutine StartCoroutine(IEnumerator routine) => Scene.StartCo(this, routine);
		public void StopAllCoroutines() => Scene.StopCo(this);
		public static void print(object message) => Debug.Log(message);
	}
}
