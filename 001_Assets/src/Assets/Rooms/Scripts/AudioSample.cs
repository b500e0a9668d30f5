using UnityEngine;

/// <summary>
/// Class which play a sound at the beginning
/// </summary>
public class AudioSample : MonoBehaviour
{
	public AudioClip clip;

    // Use this for initialization
	void Start () 
    {
        // Needs an AudioSource on this GameObject; without one, GetComponent returns null and
        // Start throws.
        AudioSource aSource = GetComponent<AudioSource>();
        aSource.clip = this.clip;

        aSource.ResetCategory();
        aSource.Play();
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
