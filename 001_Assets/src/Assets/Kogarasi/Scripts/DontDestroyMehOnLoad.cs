using UnityEngine;

public class DontDestroyMehOnLoad : MonoBehaviour
{

	void Awake()
	{
		DontDestroyOnLoad (this);
	}

}
