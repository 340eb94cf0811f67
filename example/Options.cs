// The example's command line: the scene to open and what the player's device and choices are.
using System;
using System.Globalization;
using UnityEngine;

public static class Options
{
	public static string Scene = "0";
	public static bool Lite;
	public static bool NoObb;
	/// <summary>Player1's throw script when --p1catch names none, and the one beside a --pNcatch without Catch.</summary>
	public const string DefaultCatch = "capocatch";
	public static string Player1 = "Martin", Player1Catch = DefaultCatch;
	public static string Player2 = "AI", Player2Catch = "brcatch";
	public static string Mode = "";
	public static int Difficulty = 2;
	public static int GraphLevel = 4;
	/// <summary>"host" or "join": the mult fight's connection, which the main menu would have made.</summary>
	public static string Net = "";

	public static void Parse(string[] args)
	{
		Scene = "0"; Lite = false; NoObb = false; Mode = ""; Difficulty = 2; GraphLevel = 4; Net = "";
		Player1 = "Martin"; Player1Catch = DefaultCatch; Player2 = "AI"; Player2Catch = "brcatch";
		Screen.width = 1280; Screen.height = 720; Host.FrameRate = 60; SystemInfo.supportsImageEffects = true;
		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i];
			switch (a)
			{
				case "--size":
					string[] wh = args[++i].Split('x');
					Screen.width = int.Parse(wh[0]);
					Screen.height = int.Parse(wh[1]);
					break;
				case "--fps": Host.FrameRate = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
				case "--lite": Lite = true; break;
				case "--no-obb": NoObb = true; break;
				case "--no-image-effects": SystemInfo.supportsImageEffects = false; break;
				case "--prefs": PlayerPrefs.FilePath = args[++i]; break;
				case "--seed": UnityEngine.Random.seed = int.Parse(args[++i]); break;
				case "--p1": Player1 = args[++i]; break;
				case "--p1catch": Player1Catch = args[++i]; break;
				case "--p2": Player2 = args[++i]; break;
				case "--p2catch": Player2Catch = args[++i]; break;
				case "--mode": Mode = args[++i]; break;
				case "--difficulty": Difficulty = int.Parse(args[++i]); break;
				case "--graph-level": GraphLevel = int.Parse(args[++i]); break;
				case "--host": Net = "host"; break;
				case "--join": Net = "join"; break;
				default:
					if (a.StartsWith("--")) throw new ArgumentException("unknown option " + a);
					Scene = a;
					break;
			}
		}
	}

	/// <summary>Sets what the device and the earlier scenes would have set before the first scene opens.</summary>
	public static void Apply()
	{
		VideoTexture_Lite.OBBAllow = !NoObb;
		Quality_Control.isLite = Lite;
		Quality_Control.GraphLevel = GraphLevel;
		Viborpers.rejim = Mode;
		Viborpers_Lite.rejim = Mode;
		Viborpers.Difficult = Difficulty;
		SystemLanguage l = Application.systemLanguage;
		Quality_Control.lang = l == SystemLanguage.Russian || l == SystemLanguage.Ukrainian || l == SystemLanguage.Belarusian ? 0 : 1;
		// The scripts' port, on this machine.
		if (Net == "host") Network.InitializeServer(1, 25000);
		if (Net == "join") Network.Connect("127.0.0.1", 25000);
	}
}
