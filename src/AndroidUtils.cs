/*
 * Opens the link held by OpenMoreGamesLinkButton through Unity's URL opener.
 */
using UnityEngine;

public static class AndroidUtils
{
	public static void OpenMoreGamesLink()
	{
		Application.OpenURL(OpenMoreGamesLinkButton.MoreGamesLink);
	}
}
