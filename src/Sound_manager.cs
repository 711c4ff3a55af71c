/*
 * Plays the sound effects and voices, each on its own source.
 */
using UnityEngine;

public class Sound_manager : MonoBehaviour
{
	public AudioSource sfxSource;
	public AudioSource voiceSource;

	void Awake()
	{
		sfxSource = gameObject.AddComponent<AudioSource>();
		voiceSource = gameObject.AddComponent<AudioSource>();
	}

	public void SetVolume( float volume )
	{
		sfxSource.volume = volume;
	}

	public void SetVoiceVolume( float volume )
	{
		voiceSource.volume = volume;
	}
}
