using UnityEngine;

/// <summary>
/// Shows whether a remote (Bonjour room) was found.
/// </summary>
public class RemoteFoundFeedback : MonoBehaviour
{
    public GameObject foundObject;
    public GameObject searchingObject;

    public void SetFound(bool found)
    {
        if (foundObject != null)
            foundObject.SetActive(found);
        if (searchingObject != null)
            searchingObject.SetActive(!found);
    }
}
