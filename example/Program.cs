using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the game on standard input and output. Options: --language NAME (a SystemLanguage, e.g.
/// ChineseSimplified), --platform NAME (a RuntimePlatform, default Android), --data DIR (where PlayerPrefs are kept),
/// --pay egame|wi360 (the scene's billing SDK), --offline (the device has no connection), --screen WIDTHxHEIGHT.
/// </summary>
public static class Program
{
	const string Usage = "options: --language NAME, --platform NAME, --data DIR, --pay egame|wi360, --offline, --screen WIDTHxHEIGHT";

	public static int Main(string[] args)
	{
		SystemLanguage language = SystemLanguage.English;
		RuntimePlatform platform = RuntimePlatform.Android;
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "puzzle-game");
		bool offline = false;
		try
		{
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--language":
						language = Enum.Parse<SystemLanguage>(args[++i], true);
						break;
					case "--platform":
						platform = Enum.Parse<RuntimePlatform>(args[++i], true);
						break;
					case "--data":
						data = args[++i];
						break;
					case "--pay":
						Scenes.payMethod = Enum.Parse<ChinaPayMethod>(args[++i], true);
						break;
					case "--offline":
						offline = true;
						break;
					case "--screen":
						string[] size = args[++i].Split('x');
						Host.screenWidth = int.Parse(size[0]);
						Host.screenHeight = int.Parse(size[1]);
						break;
					default:
						throw new ArgumentException(args[i]);
				}
			}
		}
		catch (Exception e) when (Session.Mistyped(e))
		{
			Console.Error.WriteLine(Usage);
			return 2;
		}
		Session session = new Session(data, language, platform);
		Host.internetReachable = !offline;
		Console.Write(session.Show());
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			Console.Write(session.Do(line));
		}
		return 0;
	}
}
