/*
 * A game mode that reports id 1 and exposes an assignable camera.
 */
using UnityEngine;

public class MenuGameMode
	: GameMode
{
    public Camera cam;
	
	internal override int ModeId
	{
		get { return 1; }
	}
}
