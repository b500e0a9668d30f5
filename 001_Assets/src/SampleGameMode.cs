using UnityEngine;
using GameCore;

/// <summary>
/// Class which is a current sample of the game mode selection
/// </summary>
public class SampleGameMode : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	   
	}

	// Update is called once per frame
	void Update () 
    {
	
	}
}
