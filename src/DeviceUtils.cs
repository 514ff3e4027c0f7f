/*
 * Small platform helpers: platform checks, the current Unix time in seconds, network reachability,
 * and opening the game's social page.
 */
using System;
using UnityEngine;

public static class DeviceUtils
{
	private const string FACEBOOK_PAGE_LINK = "http://www.facebook.com/pages/ExampleGamePage/000000000000000?v=wall";

	public static bool IsAndroid { get { return Application.platform == RuntimePlatform.Android; } }
	public static bool IsWP8 { get { return Application.platform == RuntimePlatform.WP8Player; } }
	public static long SecondsSinceEpoch { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

	public static bool IsInternetReachable()
	{
		// Any reachability other than none counts as online, so carrier data counts.
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static void OpenFacebookLink()
	{
		Application.OpenURL(FACEBOOK_PAGE_LINK);
	}
}
