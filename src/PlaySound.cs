using UnityEngine;

/// <summary>
/// Plays its audio source's clip unless the game is muted.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PlaySound : MonoBehaviour
{
	public void Play()
	{
		if (Mute.AreSoundsEnabled())
		{
			audio.Play();
		}
	}
}
