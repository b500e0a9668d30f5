// Stand-in for the Unity engine (UnityEngine.dll): Component (part of a GameObject; lookups and messages forward
// to it) and Behaviour (a component with `enabled`, which delivers OnEnable/OnDisable).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;   // Awake delivered
		internal bool m_live;     // OnEnable delivered and no OnDisable since

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		/// <summary>Unity 4 shortcut: GetComponent&lt;Collider&gt;().</summary>
		public Collider collider { get { return m_gameObject.GetComponent<Collider>(); } }

		internal virtual bool IsEnabled { get { return true; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessageUpwards(string methodName) { m_gameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { m_gameObject.SendMessageUpwards(methodName, value); }
	}

	/// <summary>A component that can be enabled; the frame loop calls Start/Update/FixedUpdate/LateUpdate on
	/// enabled behaviours of active objects (any Behaviour, not only MonoBehaviours).</summary>
	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		internal bool m_started;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (m_destroyed || m_gameObject == null) return;
				if (value) { if (m_awoken && m_gameObject.activeInHierarchy) Host.Activate(this); }
				else Host.Deactivate(this, false);
			}
		}
		public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && m_gameObject != null && m_gameObject.activeInHierarchy; } }
		internal override bool IsEnabled { get { return m_enabled; } }
	}
}
