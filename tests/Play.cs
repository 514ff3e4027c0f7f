using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the start's own session, in a fresh data folder, with the engine's log kept quiet.
/// </summary>
public static class Play
{
	public static Session Start(SystemLanguage language = SystemLanguage.English, string folder = null)
	{
		Host.log = TextWriter.Null;
		return new Session(folder ?? NewFolder(), language, RuntimePlatform.Android);
	}

	public static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}
}
