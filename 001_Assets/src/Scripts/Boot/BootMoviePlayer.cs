/*
 * When the video closes, sends NotifyNextBootScene up the hierarchy to move booting on.
 */
#define DEBUG_MGR
using UnityEngine;

public class BootMoviePlayer
	: VideoPlayer
{
    protected override void OnVideoClose()
    {
        DebugMgr.Log("OnVideoClose");
        SendMessageUpwards("NotifyNextBootScene");
    }
}
