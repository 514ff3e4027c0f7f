/*
 * Shows either the muted or the unmuted child object to match the global Mute state. It checks
 * that state on Awake, on Start and on every Update where the cached value differs, and a click
 * toggles it when touches are enabled.
 */
using UnityEngine;

public class MuteButton : MonoBehaviour {
	public GameObject muted;
	public GameObject unmuted;
	private bool soundsEnabled = true;
	
	public bool SoundsEnabled
	{
		get
		{
			return soundsEnabled;
		}
	}

	protected void Awake()
	{
		EvalMute();
	}

	protected void Start()
	{
		EvalMute();
	}
	
	protected void Update()
	{
		// Polling means that mute changes made elsewhere, including this button's own toggle,
		// appear on the next frame.
		if(soundsEnabled != Mute.AreSoundsEnabled())
			EvalMute();
	}
	
	void EvalMute()
	{
		if(Mute.AreSoundsEnabled())
		{
			muted.SetActive (false);
			unmuted.SetActive(true);
			soundsEnabled = true;
		}
		else
		{
			muted.SetActive(true);
			unmuted.SetActive(false);
			soundsEnabled = false;
		}
	}
	
	void OnClick()
	{
		if(MenuManager.AnyTouchesEnabled) {
			Mute.ToggleMute();
		}
	}
}
