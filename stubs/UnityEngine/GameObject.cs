// Stand-in for the Unity engine (UnityEngine.dll): GameObject — components (lookup by class, base class or interface,
// in children/parents), activation with the OnEnable/OnDisable cascade, Find/tags, SendMessage by reflection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_dontDestroyOnLoad;
		readonly Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			m_name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_transform.m_awoken = true;
			m_components.Add(m_transform);
			Host.Register(this);
			if (components != null) foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && !m_destroyed && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy); }
		}
		/// <summary>Activates/deactivates; components whose object becomes active get Awake (first time) and OnEnable,
		/// those that become inactive get OnDisable (and their coroutines stop).</summary>
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			Host.ChangeHierarchy(this, () => m_activeSelf = value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		/// <summary>Creates the component; Awake then OnEnable run now when the object is active.</summary>
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { r.m_Type0, r.m_Type1 })
					if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Host.Register(c);
			if (activeInHierarchy) Host.Activate(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { var l = new List<T>(); Collect(l, false, true); return l.ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { var l = GetComponentsInChildren<T>(includeInactive); return l.Length > 0 ? l[0] : default(T); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, includeInactive, false); return l.ToArray(); }

		void Collect<T>(List<T> list, bool includeInactive, bool selfOnly)
		{
			if (!selfOnly && !includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components) if (!c.m_destroyed && c is T) list.Add((T)(object)c);
			if (selfOnly) return;
			foreach (Transform child in m_transform.m_children) child.m_gameObject.Collect(list, includeInactive, false);
		}

		/// <summary>Calls the method `methodName` (any accessibility, inherited too; with the argument if given) on
		/// every component of this object. Inactive objects receive nothing (like Unity).</summary>
		public void SendMessage(string methodName) { Host.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string methodName, object value) { Host.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, 0); }
		/// <summary>Same, on this object and then every parent.</summary>
		public void SendMessageUpwards(string methodName) { Host.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver, 1); }
		public void SendMessageUpwards(string methodName, object value) { Host.Send(this, methodName, value, true, SendMessageOptions.RequireReceiver, 1); }

		/// <summary>First active object with that name; "a/b" looks for child b of an active object a.</summary>
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			int slash = name.IndexOf('/');
			foreach (GameObject go in Host.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (slash < 0) { if (go.m_name == name) return go; continue; }
				if (slash == 0)
				{
					if (go.m_transform.m_parent != null) continue;
					string rest = name.Substring(1);
					int s2 = rest.IndexOf('/');
					if ((s2 < 0 ? rest : rest.Substring(0, s2)) != go.m_name) continue;
					if (s2 < 0) return go;
					Transform t0 = go.m_transform.Find(rest.Substring(s2 + 1));
					if (t0 != null && t0.gameObject.activeInHierarchy) return t0.gameObject;
					continue;
				}
				if (go.m_name != name.Substring(0, slash)) continue;
				Transform t = go.m_transform.Find(name.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in Host.AllGameObjects()) if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
	}
}
