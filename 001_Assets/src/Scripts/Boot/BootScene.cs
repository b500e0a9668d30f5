/*
 * Moves the boot sequence forward when the submit navigation action fires or a NotifyNextBootScene
 * message arrives. It does this by finding the object named EntryPoint and calling
 * OnNotifyNextBootScene on its EntryPoint component. The submit handler is added in Start and
 * removed in OnDestroy.
 */
#define DEBUG_MGR
using UnityEngine;
using GameCore;

public class BootScene : MonoBehaviour
{
	// Use this for initialization
	void Start () {
      ServiceLocator<GameContext>.Instance.DeviceMgr.Actions[InputAction.SubmitNavig].Triggered += OnSubmit;
	}
	
	void OnDestroy()
	{
		// Removing the handler stops the device manager from calling into this component after it
		// is destroyed.
		ServiceLocator<GameContext>.Instance.DeviceMgr.Actions[InputAction.SubmitNavig].Triggered -= OnSubmit;
	}

	private void OnSubmit(bool val)
	{
		// Only a true value moves booting on; a false trigger is ignored.
		if(val)
		{
			NotifyNextBootScene();
		}
	}
	
	protected bool NotifyNextBootScene () {
        GameObject entryGO = GameObject.Find("EntryPoint");
		{
            if(entryGO != null)
            {
                EntryPoint entryPoint = entryGO.GetComponent<EntryPoint>();
                if(entryPoint != null)
                {
                    DebugMgr.Log("OnNotifyNextBootScene");
                    entryPoint.OnNotifyNextBootScene();
                    return true;
                }
            }
		}
        DebugMgr.LogError("Fail to found EntryPoint");
		return false;
	}
}
