/*
 * Turns emission on every child particle system and a looping skiing sound on or off together.
 * Awake disables the component, and every method returns early while it is disabled, so nothing
 * happens until another script enables it.
 */
using UnityEngine;
using GameCore;

public class SkiFxManager : MonoBehaviour {

	
	private ParticleSystem[] mParticleSystems;

    private int m_loopingSkiSoundId;

	void Awake () {

		mParticleSystems = GetComponentsInChildren<ParticleSystem>();

        this.enabled = false;
    }
	
	public void StopFX()
	{
        if (!enabled) return;

        // disable every particle system.
		foreach( ParticleSystem particleSystem in mParticleSystems ) {
			particleSystem.enableEmission = false;
		}
		ServiceLocator<GameContext>.Instance.SoundManager.Stop( m_loopingSkiSoundId );
	}

	public void StartFX()
	{
        if (!enabled) return;

        // enable every particle system.
		foreach( ParticleSystem particleSystem in mParticleSystems ) {
			particleSystem.enableEmission = true;
		}

		// The returned id is kept so that StopFX or StopSound can stop this looping sound;
		// starting again replaces the stored id.
		m_loopingSkiSoundId = ServiceLocator<GameContext>.Instance.SoundManager.PlaySound( "SFX_Skiing", true);
	}

	public void StartSound()
	{
        if (!enabled) return;

        m_loopingSkiSoundId = ServiceLocator<GameContext>.Instance.SoundManager.PlaySound("SFX_Skiing", true);
	}

	public void StopSound()
	{
        if (!enabled) return;

        ServiceLocator<GameContext>.Instance.SoundManager.Stop(m_loopingSkiSoundId);
	}
}
