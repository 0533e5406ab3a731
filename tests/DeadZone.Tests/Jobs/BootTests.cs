/*
 * Starts one run against a fresh data folder with a single screen command, then checks the log for
 * a new anonymous account, authentication, the title state and the start menu with its play
 * button, and checks that four content cache files were written into that folder.
 */
using System.IO;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootSignsInLoadsTheContentCachesItAndShowsTheStartMenu()
	{
		string data = Play.NewFolder();
		string output = Play.Run("screen", data);
		Assert.Contains("Created a new anonymous account", output);
		Assert.Contains("GS: Authenticated with GameSparks", output);
		Assert.Contains("state: TitleScreen", output);
		Assert.Contains("window StartMenu:", output);
		Assert.Contains("PlayButton", output);
		foreach (string cache in new[] { "items.cfg", "missions.cfg", "gameplay.cfg", "settings.cfg" })
		{
			Assert.True(File.Exists(Path.Combine(data, cache)), cache);
		}
	}
}
