using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// What the rule tests share: a data folder and server store of their own, set before the game reads
// them, the player signed in once per process, and frames run until a condition holds.
static class World
{
	[ModuleInitializer]
	internal static void Folders()
	{
		string folder = Path.Combine(Path.GetTempPath(), "deadzone-rules-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		Environment.SetEnvironmentVariable("DEADZONE_DATA", folder);
		Environment.SetEnvironmentVariable("GAMESPARKS_STORE", Path.Combine(folder, "store.json"));
	}

	public static GameAccount Account
	{
		get
		{
			if (account == null)
			{
				account = new GameObject("GameAccount").AddComponent<GameAccount>();
				Run(() => GameAccount.Available);
			}
			return account;
		}
	}

	static GameAccount account;

	public static void Run(Func<bool> until, int frames = 500)
	{
		for (int i = 0; i < frames && !until(); i++)
		{
			Engine.Frame();
		}
	}

	// the lines the game logs while the action runs
	public static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
