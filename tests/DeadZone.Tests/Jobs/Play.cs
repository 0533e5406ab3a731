/*
 * Starts the built Start.dll under dotnet as a child process, with its data folder and server
 * store path set in the environment. It feeds the whole command script to the child's input and
 * returns everything the child prints. The "; " separators become one command per line, and quit
 * is appended at the end.
 */
using System;
using System.Diagnostics;
using System.IO;

// runs the built start as the player does: a child process with its own data folder, fed typed commands
static class Play
{
	public static string NewFolder()
	{
		return Directory.CreateTempSubdirectory("deadzone").FullName;
	}

	public static string Run(string script, string data = null, string store = null, string scene = null, string facebookId = null)
	{
		// Without a folder, each run starts as a new player in a new temporary folder.
		data = data ?? NewFolder();
		var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Start.dll") + "\"" + (scene != null ? " " + scene : ""));
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.UseShellExecute = false;
		info.WorkingDirectory = AppContext.BaseDirectory;
		info.Environment["DEADZONE_DATA"] = data;
		// The store defaults to gs.json inside the data folder; tests that share one store between
		// players pass its path instead.
		info.Environment["GAMESPARKS_STORE"] = store ?? Path.Combine(data, "gs.json");
		if (facebookId != null)
		{
			info.Environment["FACEBOOK_ID"] = facebookId;
			info.Environment["FACEBOOK_NAME"] = "Player " + facebookId;
		}
		using (Process process = Process.Start(info))
		{
			// Closing the input after the script gives the game a finite command list that ends in
			// quit.
			process.StandardInput.Write(script.Replace("; ", "\n") + "\nquit\n");
			process.StandardInput.Close();
			// Output is read to the end before waiting so that a full output pipe cannot block the
			// child. The wait then allows up to 300 s before the process is killed.
			string output = process.StandardOutput.ReadToEnd();
			if (!process.WaitForExit(300000))
			{
				process.Kill();
			}
			return output;
		}
	}
}
