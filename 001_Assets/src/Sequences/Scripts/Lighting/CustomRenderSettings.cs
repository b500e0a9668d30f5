/*
 * Copies the serialized fog, ambient light, halo, flare and skybox values into Unity's global
 * RenderSettings when the object wakes. Reset does the reverse, filling the fields from the
 * current RenderSettings so a newly added component starts with the scene's existing look.
 */
using UnityEngine;

/// <summary>
/// This class is a custom light settings
/// </summary>
public class CustomRenderSettings : MonoBehaviour
{
    public bool Fog;
    public Color FogColor;
    public FogMode CustomFogMode;
    public float FogDensity;
    /// <summary>
    /// Unity uses the start and end distances only in Linear fog mode, and FogDensity only in the
    /// exponential modes.
    /// </summary>
    public float LinearFogStart;
    public float LinearFogEnd;
    public Color AmbientLight;
    public Material SkyboxMaterial;
    public float HaloStrength;
    public float FlareStrength;

    /// <summary>
    /// function executed at the beginning
    /// </summary>
	void Awake () 
    {
        // RenderSettings is global, so if several of these components wake, the last one's values
        // remain.
        RenderSettings.fog = Fog;
        RenderSettings.fogColor = FogColor;
        RenderSettings.fogMode = CustomFogMode;
        RenderSettings.fogDensity = FogDensity;
        RenderSettings.fogStartDistance = LinearFogStart;
        RenderSettings.fogEndDistance = LinearFogEnd;
        RenderSettings.ambientLight = AmbientLight;
        RenderSettings.haloStrength = HaloStrength;
        RenderSettings.flareStrength = FlareStrength;
        RenderSettings.skybox = SkyboxMaterial;
	}

    /// <summary>
    /// function which init the value of the light
    /// </summary>
    void Reset()
    {
        Fog = RenderSettings.fog;
        FogColor = RenderSettings.fogColor;
        CustomFogMode = RenderSettings.fogMode;
        FogDensity = RenderSettings.fogDensity;
        LinearFogStart = RenderSettings.fogStartDistance;
        LinearFogEnd = RenderSettings.fogEndDistance;
        AmbientLight = RenderSettings.ambientLight;
        HaloStrength = RenderSettings.haloStrength;
        FlareStrength = RenderSettings.flareStrength;
        SkyboxMaterial = RenderSettings.skybox;
    }
}
