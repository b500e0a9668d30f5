/*
 * Keeps the attached object alive across scene loads by calling DontDestroyOnLoad when it wakes.
 */
using UnityEngine;

public class DontDestroyMeOnLoad : MonoBehaviour
{

	void Awake()
	{
		DontDestroyOnLoad (this);
	}

}
