using UnityEngine;

public class OnClickFadeMuteButtonOverlay : OnClickFadeOverlay
{
	public MuteButton muteButton;
	public UISprite onOverlay;
	public UISprite offOverlay;
	
	protected override void Start()
	{
		base.Start();
		// Chooses the on or off sprite from the sound state at start.
		this.overlay = this.muteButton.SoundsEnabled ? this.onOverlay : this.offOverlay;
	}
	
	protected override void OnPress(bool isPressed)
	{
		// this is the key difference between a regular on click overlay and this one.
		// ensure that the overlay of the button is correct each time the menu receives
		// input. This prevents bugs where if the mute button is pressed and held, then
		// another item opens on top of it, releasing the button stops the overlay from above
		// but leave the original current overlay active.
		if(isPressed) {
			if(MenuManager.GameInputEnabled || MenuManager.MenuInputEnabled) {
				// Hides the previous overlay before switching, so only one of the two is ever
				// highlighted.
				this.overlay.alpha = 0;
				this.overlay = this.muteButton.SoundsEnabled ? this.onOverlay : this.offOverlay;
			}
		}
		
		base.OnPress(isPressed);
	}
    /// <summary>
    /// Left empty so a click does not start a second fade. The fade on release comes from OnPress.
    /// </summary>
    protected override void OnClick()
    {
    }
}
