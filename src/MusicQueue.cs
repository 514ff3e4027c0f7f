/*
 * Plays the assigned intro clip once on startup, then switches the AudioSource to a looping music
 * clip, checking the mute setting each time playback starts.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class MusicQueue : MonoBehaviour
{
	
	public int bufferSize = 16384;	// reduce glitchiness in iOS 6
	public int numBuffers = 4;		// reduce glitchiness in iOS 6
		
	AudioSource myAudioSource;
	public AudioClip musicToQueue;
	public float introMusicClipLength;

	protected void Awake ()
	{
		AudioSettings.SetDSPBufferSize(bufferSize, numBuffers);

		myAudioSource = GetComponent<AudioSource>();
		myAudioSource.loop = false;
		PlayIfNotMute();
		
		// Starts polling 5 s before the stated intro length, but the switch still waits until the
		// source has stopped. If mute kept the intro silent, the switch happens right after the
		// delay.
		StartCoroutine(WaitForEndPlayingAndSwitch(musicToQueue, introMusicClipLength - 5f));
	}
	
	IEnumerator WaitForEndPlayingAndSwitch(AudioClip newClip, float delay)		
	{
		yield return new WaitForSeconds(delay);
		
		while(myAudioSource.isPlaying)
		{
			yield return new WaitForFixedUpdate();
		}
		
		myAudioSource.clip = newClip;
		myAudioSource.loop = true;
		PlayIfNotMute();
	}
	
	private void PlayIfNotMute()
	{
		if(Mute.CanPlayMusic())
		{
			myAudioSource.Play();
		}
	}
}
