using UnityEngine;

/// <summary>
/// The menu buttons' press, release and click sounds, played unless the game is muted.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MenuSounds : MonoBehaviour
{
	private static MenuSounds instance;

	public static MenuSounds Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(MenuSounds)) as MenuSounds;
			}
			return instance;
		}
	}

	public AudioClip press;
	public AudioClip release;
	public AudioClip click;

	public void OnButtonPress()
	{
		Play(press);
	}

	public void OnButtonRelease()
	{
		Play(release);
	}

	public void OnButtonClick()
	{
		Play(click);
	}

	private void Play(AudioClip clip)
	{
		if (Mute.AreSoundsEnabled())
		{
			audio.clip = clip;
			audio.Play();
		}
	}
}
