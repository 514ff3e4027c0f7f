/*
 * Opens the external link by delegating to DeviceUtils.OpenFacebookLink once the base button's
 * checks and delay are done.
 */
using UnityEngine;

public class OpenFacebookLinkButton : OpenExternalLinkButton {
	
	private const string PUZZLE_RETREAT_FB_PAGE_LINK = "http://www.facebook.com/pages/ExampleGamePage/000000000000000?v=wall";
	
	protected override void OpenExternalLink () {
		DeviceUtils.OpenFacebookLink();
	}
}
