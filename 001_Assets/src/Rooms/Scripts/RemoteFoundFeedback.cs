using UnityEngine;

/// <summary>
/// Shows whether a remote (Bonjour room) was found.
/// </summary>
public class RemoteFoundFeedback : MonoBehaviour
{
    public GameObject foundObject;

    public void SetFound(bool found)
    {
        foundObject.SetActive(found);
    }
}
