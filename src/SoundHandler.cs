using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SoundHandler : MonoBehaviour
{
	// ma sluzyc do odtwarzania dźwięków za pomocą jednego skryptu, a nie walić w kazdym skrypcie osobno

	public static SoundHandler _instance; // singleton
	
	private AudioSource audioSrc;
	public AudioClip gem;
	public AudioClip wall;
	public AudioClip plat;
	public AudioClip end;
	public AudioClip bonus;
	public AudioClip shop;

	/// <summary>
	/// _instance is set in Awake. The last SoundHandler awoken becomes _instance.
	/// </summary>
	void Awake ()
	{
		_instance = this;
		audioSrc = GetComponent<AudioSource> ();
	}
	
	public void PlayOneShot (AudioClip clip)
	{
		audioSrc.PlayOneShot (clip);
	}

	public IEnumerator DelayedAudioPlayC (AudioClip clip, float delay)
	{
		yield return new WaitForSeconds (delay);
		PlayOneShot (clip);
	}

	public void playDelayedAudio (float delay, AudioClip clip)
	{
		StartCoroutine (DelayedAudioPlayC (clip, delay));
	}
	
	public static void UpdateAudioWithTag (string tag)
	{
		// The key is tag + "On". The default of 1 leaves sounds unmuted when nothing is saved.
		int prefValue = PlayerPrefs.GetInt (tag + "On", 1);
		if (prefValue == 1) {
			// Only sources on GameObjects carrying this tag are changed.
			foreach (AudioSource sound in FindObjectsOfType<AudioSource>()) {
				if (sound.transform.tag == tag && sound.tag != null) {
					sound.mute = false;
				}
			}
		} else {
			foreach (AudioSource sound in FindObjectsOfType<AudioSource>()) {
				if (sound.transform.tag == tag) {
					sound.mute = true;
				}
			}
		}
	}
}
