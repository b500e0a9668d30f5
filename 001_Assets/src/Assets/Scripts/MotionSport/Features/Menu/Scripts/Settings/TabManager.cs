using UnityEngine;

/// <summary>
/// Tabs of the settings page (held by the scene; the tabs are switched by their own buttons).
/// </summary>
public class TabManager : MonoBehaviour
{
}
