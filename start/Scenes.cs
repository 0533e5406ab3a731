// The start's scenes: the permission check, "LoadingScreen" and the main game scene, built from the game's classes.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
	public const string Main = "Game";

	// registers the scenes and the Resources; returns the scene to load first (a test scene when one is named)
	public static string Register(string testScene)
	{
		Engine.RegisterScene("Permission", () => Make.Add<PermissionChecker>("PermissionChecker"));
		Engine.RegisterScene("LoadingScreen", loadingScreen);
		Engine.RegisterScene(Main, main);
		Modes.Register();
		Engine.RegisterResource("GameSparksSettings", () => ScriptableObject.CreateInstance<GameSparksSettings>());
		Engine.RegisterResource("IAPManager", () => Make.Add<IAPManager>("IAPManager").gameObject);
		Engine.RegisterResource("SpriteCollector", () => Make.Filled<SpriteCollector>("SpriteCollector").gameObject);
		foreach (string death in new[] { "Deadite", "Hands", "Trauma", "VTree", "Vine", "Abombination" })
		{
			Engine.RegisterResource("DeathIllustrations/DeathBy" + death, () => new Texture2D(1, 1));
		}
		return testScene == null ? "Permission" : TestScenes.Register(testScene);
	}

	static void loadingScreen()
	{
		Make.Add<EventSystem>("EventSystem");
		Make.Add<NotificationsManager>("NotificationsManager");
		var loader = Make.Add<GameAccountLoader>("GameAccountLoader");
		loader.ProgressText = Make.Text("ProgressText", loader.transform);
		loader.EnableIfAvailable = new Selectable[0];
		loader.SceneToLoadIfAvailable = Main;
	}

	static void main()
	{
		Make.Add<EventSystem>("EventSystem");
		Rig.Build();
		var loop = Make.Add<GameLoop>("GameLoop");
		Make.Fill(loop.gameObject.AddComponent<GameManager>(), loop.transform);
		Windows.Build();
		Shop.Build();
		Book.Build();
	}
}
