using UnityEngine;

/// <summary>
/// Class which display the disclaimer panel
/// </summary>
public class DisclaimerPanel : BasePanel
{
    /// <summary>
    /// function which continue the scenario, go in other panel
    /// </summary>
    void TriggerContinue()
    {
        // if the root menu is active
        if (MenuRootInstance)
        {
            // send a massage to go to the last panel
            MenuRootInstance.SendMessage("GoBack");
        }
    }
}
