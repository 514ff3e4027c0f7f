/*
 * Plays menu press, release and click sounds for a button. A click sound plays only when it
 * follows a press recorded on this component and release sounds are enabled.
 */
using UnityEngine;
using System.Collections;

public class MenuSoundsButton : MonoBehaviour {
    private bool pressed = false;
	public bool playMenuButtonSoundOnRelease=true;
	
	void OnPress(bool isPressed)
    {
        if (enabled == true && MenuManager.AnyTouchesEnabled)
        {
            if(isPressed)
            {
                pressed = true;
                MenuSounds.Instance.OnButtonPress();
            }
            else if(playMenuButtonSoundOnRelease)
            {
        		// Clearing pressed is deferred to the end of the frame, so an OnClick in the same
        		// frame as the release still sees it set.
        		StartCoroutine(ReleaseButton());
				MenuSounds.Instance.OnButtonRelease();
            }
        }
	}

    private IEnumerator ReleaseButton()
    {
        yield return new WaitForEndOfFrame();
        pressed = false;
    }

	void OnClick()
	{
		if(pressed && enabled == true && playMenuButtonSoundOnRelease) {
            pressed = false;
			MenuSounds.Instance.OnButtonClick();
		}
	}

    void OnDisable()
    {
        // Resets the flag so that a press interrupted by disabling cannot later produce a click
        // sound.
        pressed = false;
    }
}
