/// <summary>
/// Hands out the game's version and subversion identifiers, both fixed constants.
/// </summary>
public static class GameConfiguration
{
	private const string VERSION = "1.0";
	private const string SUBVERSION = "1";

	public static string GetVersionIdentifier()
	{
		return VERSION;
	}

	public static string GetSubversionIdentifier()
	{
		return SUBVERSION;
	}
}
