/// <summary>
/// Sends a ScreenView metric event that names the screen by its enum name.
/// </summary>
public static class ScreenViewMetricEvent
{
	public enum SCREEN
	{
		TITLE_SCREEN,
		INSTRUCTIONS_SCREEN,
		PACK_SELECT_SCREEN
	}

	public static void PostScreenViewEvent(SCREEN screen)
	{
		GameMetrics.SendEvent("ScreenView", new string[] { "screen", screen.ToString() });
	}
}
