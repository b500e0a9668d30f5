// Stand-in for the Unity engine (UnityEngine.dll): Object, the root of engine objects — name, instance id,
// Destroy at the end of the frame, `operator bool`/`==` that see destroyed objects as null, Instantiate, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal int m_id = ++s_nextId;
		internal string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { Component c = this as Component; return c != null && c.m_gameObject != null ? c.m_gameObject.m_name : m_name; }
			set { Component c = this as Component; if (c != null && c.m_gameObject != null) c.m_gameObject.m_name = value; else m_name = value; }
		}

		public int GetInstanceID() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_destroyed); }
		public override int GetHashCode() { return m_id; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
		public static implicit operator bool(Object exists) { return Alive(exists); }
		public static bool operator ==(Object x, Object y)
		{
			if (ReferenceEquals(x, y)) return true;
			bool ax = Alive(x), ay = Alive(y);
			if (!ax && !ay) return true;
			return false;
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }

		/// <summary>Destroys the object at the end of the frame (or the first frame end after t seconds of game time).</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Host.ScheduleDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		/// <summary>A loaded level (Application.LoadLevel) keeps this object's GameObject.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.m_dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Host.FindObjects(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Host.FindObjects(typeof(T)).ConvertAll(o => (T)o).ToArray(); }

		/// <summary>Clones an object. A GameObject (or a component's GameObject) is cloned with its children and
		/// components (fields copied; arrays/lists copied; references into the cloned hierarchy point at the clones).</summary>
		public static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp != null) go = comp.gameObject;
			if (go == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.m_id = ++s_nextId;
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(go, null, map);
			clone.m_name = go.m_name + "(Clone)";
			foreach (Object o in map.Values) if (o is Component && !(o is Transform)) RemapFields(o, map);
			if (clone.activeInHierarchy) Host.ActivateTree(clone);
			return comp != null ? map[comp] : clone;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Instantiate(original);
			Transform t = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : null;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject ng = new GameObject(src.m_name);
			ng.m_activeSelf = src.m_activeSelf;
			ng.tag = src.tag;
			ng.layer = src.layer;
			Transform st = src.transform, nt = ng.transform;
			nt.m_localPosition = st.m_localPosition; nt.m_localRotation = st.m_localRotation; nt.m_localScale = st.m_localScale;
			if (parent != null) { nt.m_parent = parent; parent.m_children.Add(nt); }
			map[src] = ng; map[st] = nt;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component nc = (Component)c.MemberwiseClone();
				nc.m_id = ++s_nextId;
				nc.m_gameObject = ng;
				nc.m_awoken = false; nc.m_live = false;
				Behaviour b = nc as Behaviour;
				if (b != null) b.m_started = false;
				ng.m_components.Add(nc);
				Host.Register(nc);
				map[c] = nc;
			}
			foreach (Transform child in st.m_children.ToArray()) CloneTree(child.gameObject, nt, map);
			return ng;
		}

		/// <summary>
		/// Only fields declared below Component, Behaviour and MonoBehaviour are walked. An Object
		/// reference is remapped, a one-dimensional array or a List&lt;T&gt; gets a fresh copy with
		/// its elements remapped, and any other reference field keeps the instance MemberwiseClone
		/// copied. A Dictionary or a plain class instance is therefore shared by the original and
		/// the clone, whereas Unity builds the clone from the serialized data.
		/// </summary>
		static void RemapFields(Object target, Dictionary<Object, Object> map)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					object v = f.GetValue(target);
					if (v == null) continue;
					object r;
					if (v is Object) { if (map.TryGetValue((Object)v, out Object m)) f.SetValue(target, m); }
					else if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						if (a.Rank == 1) for (int i = 0; i < a.Length; i++) if (a.GetValue(i) is Object && map.TryGetValue((Object)a.GetValue(i), out Object m)) a.SetValue(m, i);
						f.SetValue(target, a);
					}
					else if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
					{
						IList l = (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < l.Count; i++) if (l[i] is Object && map.TryGetValue((Object)l[i], out Object m)) l[i] = m;
						r = l;
						f.SetValue(target, r);
					}
				}
			}
		}
	}
}
