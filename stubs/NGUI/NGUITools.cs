// Stand-in for the NGUI UI kit (Tasharen): NGUITools helpers, UICamera (selection), UIRoot.
using UnityEngine;

public static class NGUITools
{
	/// <summary>Clones the prefab under the parent (local position 0, rotation identity, scale 1, parent's layer).</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Unparents a GameObject, then destroys the object.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	/// <summary>Plays the clip once on an AudioSource beside the AudioListener (or on a "NGUI Audio" object).</summary>
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = Object.FindObjectOfType(typeof(AudioListener)) as AudioListener;
		GameObject go = listener != null ? listener.gameObject : GameObject.Find("NGUI Audio");
		if (go == null) go = new GameObject("NGUI Audio");
		AudioSource source = go.GetComponent<AudioSource>();
		if (source == null) source = go.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}
}

/// <summary>NGUI's event camera; here only the selected object is kept.</summary>
public class UICamera : MonoBehaviour
{
	public static GameObject selectedObject { get; set; }
}

/// <summary>Root of an NGUI hierarchy.</summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}
