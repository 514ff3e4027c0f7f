using UnityEngine;

public static class Localisation
{
	/// <summary>
	/// The device's language.
	/// </summary>
	public static SystemLanguage GetLanguage()
	{
		return Application.systemLanguage;
	}
}
