/*
 * Exposes a fixed more-games address through MoreGamesLink and opens the more-games page through
 * AndroidUtils when clicked.
 */
using UnityEngine;

public class OpenMoreGamesLinkButton : OpenExternalLinkButton
{
	private const string desktop_TC2Page = "http://moregames.example/";
	
	public static string MoreGamesLink {
		get {
			return desktop_TC2Page;
		}
	}
	
	protected override void OpenExternalLink ()
	{
		AndroidUtils.OpenMoreGamesLink();
	}
	
}
