// Stand-in for the Unity engine (UnityEngine.dll): Material, Renderer (+MeshRenderer, SkinnedMeshRenderer),
// Camera, RenderSettings, ParticleSystem keeping the values set on them (nothing is drawn). Camera.main is the
// first enabled, active Camera whose GameObject is tagged "MainCamera"; WorldToViewport/ScreenPoint do the real
// perspective projection from the camera's transform, fieldOfView and aspect (Screen size unless set).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FogMode { ExponentialSquared = 3 }

	public class Material : Object
	{
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		int m_owner;   // a clone (Object.Instantiate copies fields) gets its own dictionaries on first use

		/// <summary>Stand-in: an empty material (Unity builds one from a Shader); give it properties with Set*.</summary>
		public Material() { }

		void Own()
		{
			if (m_owner == GetInstanceID()) return;
			m_floats = new Dictionary<string, float>(m_floats); m_colors = new Dictionary<string, Color>(m_colors);
			m_textures = new Dictionary<string, Texture>(m_textures); m_owner = GetInstanceID();
		}

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		/// <summary>True once a float, colour or texture of that name was set (stands for the shader's properties).</summary>
		public bool HasProperty(string propertyName) { Own(); return m_floats.ContainsKey(propertyName) || m_colors.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName); }
		public void SetFloat(string propertyName, float value) { Own(); m_floats[propertyName] = value; }
		public float GetFloat(string propertyName) { Own(); float v; return m_floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetTexture(string propertyName, Texture value) { Own(); m_textures[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Own(); Texture v; return m_textures.TryGetValue(propertyName, out v) ? v : null; }
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

		/// <summary>The materials (the same instances every time, so values set on them stay).</summary>
		public Material[] materials { get { return (Material[])m_materials.Clone(); } set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; } }
	}

	public class SkinnedMeshRenderer : Renderer { }

	public sealed class Camera : Behaviour
	{
		float m_aspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public int cullingMask { get; set; } = -1;
		/// <summary>Width / height of the screen unless set.</summary>
		public float aspect { get { return m_aspect > 0f ? m_aspect : (float)Screen.width / Math.Max(1, Screen.height); } set { m_aspect = value; } }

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

		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.m_playing = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.m_playing = false; }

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
