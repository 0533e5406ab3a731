using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(folder, true);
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

	// loads the player again from the server; fresh signs a new player in on a new server store first
	public static void Reload(bool fresh)
	{
		GameAccount account = Account;
		GameData old = GameAccount.Data;
		if (fresh)
		{
			Environment.SetEnvironmentVariable("GAMESPARKS_STORE", Path.Combine(Application.persistentDataPath, Guid.NewGuid().ToString("N") + ".json"));
		}
		typeof(GameAccount).GetMethod(fresh ? "startGameSparksLogin" : "updateAccount", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(account, fresh ? null : new object[] { false });
		Run(() => GameAccount.Data != old);
		Run(() => false, 5);
	}

	// starts what reports through a callback and runs frames until it has
	public static bool? Done(Action<Action<bool>> start)
	{
		bool? result = null;
		start(r => result = r);
		Run(() => result != null);
		return result;
	}

	// runs body with these mission sets in the MissionManager, then puts the player's back
	public static void WithMissions(Action body, params MissionSet[] sets)
	{
		var saved = Enumerable.Range(0, MissionManager.MissionSetCount).Select(MissionManager.GetMissionSet).ToList();
		MissionManager.Populate(sets.ToList());
		try
		{
			body();
		}
		finally
		{
			MissionManager.Populate(saved);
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
