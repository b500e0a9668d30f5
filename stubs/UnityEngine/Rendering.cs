// Stand-in for the Unity engine (UnityEngine.dll): Material, Renderer (+MeshRenderer, SkinnedMeshRenderer),
// Camera, RenderSettings, ParticleSystem keeping the values set on them (nothing is drawn). Camera.main is the
// first enabled, active Camera whose GameObject is tagged "MainCamera"; WorldToViewport/ScreenPoint do the real
// perspective projection from the camera's transform, fieldOfView and aspect (Screen size unless set).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Material : Object
	{
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		int m_owner;   // a clone (Object.Instantiate copies fields) gets its own dictionaries on first use

		/// <summary>Stand-in: an empty material (Unity builds one from a Shader); give it properties with Set*.</summary>
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			m_floats = new Dictionary<string, float>(source.m_floats); m_colors = new Dictionary<string, Color>(source.m_colors);
			m_textures = new Dictionary<string, Texture>(source.m_textures); m_owner = GetInstanceID();
		}

		void Own()
		{
			if (m_owner == GetInstanceID()) return;
			m_floats = new Dictionary<string, float>(m_floats); m_colors = new Dictionary<string, Color>(m_colors);
			m_textures = new Dictionary<string, Texture>(m_textures); m_owner = GetInstanceID();
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		/// <summary>True once a float, colour or texture of that name was set (stands for the shader's properties).</summary>
		public bool HasProperty(string propertyName) { Own(); return m_floats.ContainsKey(propertyName) || m_colors.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName); }
		public void SetFloat(string propertyName, float value) { Own(); m_floats[propertyName] = value; }
		public float GetFloat(string propertyName) { Own(); float v; return m_floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetInt(string propertyName, int value) { m_floats[propertyName] = value; }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetColor(string propertyName, Color value) { Own(); m_colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Own(); Color v; return m_colors.TryGetValue(propertyName, out v) ? v : new Color(0f, 0f, 0f, 0f); }
		public void SetTexture(string propertyName, Texture value) { Own(); m_textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Own(); Texture v; return m_textures.TryGetValue(propertyName, out v) ? v : null; }
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

		public bool enabled { get; set; } = true;
		/// <summary>The materials (the same instances every time, so values set on them stay).</summary>
		public Material[] materials { get { return (Material[])m_materials.Clone(); } set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public Material material
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}
		public Material sharedMaterial { get { return material; } set { material = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public sealed class Camera : Behaviour
	{
		float m_aspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int cullingMask { get; set; } = -1;
		/// <summary>Width / height of the screen unless set.</summary>
		public float aspect { get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Math.Max(1, Screen.height); } set { m_aspect = value; } }
		public void ResetAspect() { m_aspect = -1f; }

		/// <summary>The first enabled Camera on an active GameObject tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>x, y in 0..1 across the view (0,0 bottom-left), z = distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (orthographic)
				return new Vector3(0.5f + p.x / (2f * orthographicSize * aspect), 0.5f + p.y / (2f * orthographicSize), p.z);
			float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * (p.z == 0f ? 1e-6f : p.z);
			return new Vector3(0.5f + p.x / (2f * h * aspect), 0.5f + p.y / (2f * h), p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public sealed class RenderSettings
	{
		RenderSettings() { }

		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
		public static float haloStrength { get; set; }
		public static float flareStrength { get; set; }
		public static Material skybox { get; set; }

		static RenderSettings() { ResetState(); }
		internal static void ResetState()
		{
			fog = false; fogMode = FogMode.ExponentialSquared; fogColor = new Color(0.5f, 0.5f, 0.5f, 1f); fogDensity = 0.01f;
			fogStartDistance = 0f; fogEndDistance = 300f; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
			haloStrength = 0.5f; flareStrength = 1f; skybox = null;
		}
	}

	public class ParticleSystem : Component
	{
		bool m_playing;

		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public float duration { get; set; } = 5f;
		public bool isPlaying { get { return m_playing; } }
		public bool isStopped { get { return !m_playing; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.m_playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.m_playing = false; }
		public void Clear() { }

		IEnumerable<ParticleSystem> Family(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }; }
	}

	/// <summary>Clears the static values of the value stand-ins (Host.Reset calls it).</summary>
	internal static class EngineValues
	{
		internal static void Reset()
		{
			RenderSettings.ResetState();
			AudioListener.ResetState();
			Random.ResetSeed();
			LayerMask.ResetNames();
			AndroidJavaHost.Reset();
		}
	}
}
