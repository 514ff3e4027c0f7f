using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the game on standard input and output. Options: --language NAME (a SystemLanguage, e.g.
/// ChineseSimplified), --platform NAME (a RuntimePlatform, default Android), --data DIR (where PlayerPrefs are kept).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		SystemLanguage language = SystemLanguage.English;
		RuntimePlatform platform = RuntimePlatform.Android;
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "puzzle-game");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
				case "--language":
					language = Enum.Parse<SystemLanguage>(args[i + 1], true);
					break;
				case "--platform":
					platform = Enum.Parse<RuntimePlatform>(args[i + 1], true);
					break;
				case "--data":
					data = args[i + 1];
					break;
				default:
					Console.Error.WriteLine("options: --language NAME, --platform NAME, --data DIR");
					return 2;
			}
		}
		Session session = new Session(data, language, platform);
		Console.Write(session.Show());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(session.Do(line));
		}
		return 0;
	}
}
