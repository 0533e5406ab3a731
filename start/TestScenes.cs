// The game's test scenes: the windows of the main scene and the test component, started by its name (`-- ShopTest`).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public static class TestScenes
{
	public static string Register(string name)
	{
		Type type = typeof(GameLoop).Assembly.GetType(name);
		if (type == null || !name.Contains("Test") || !typeof(MonoBehaviour).IsAssignableFrom(type))
		{
			return null;
		}
		Engine.RegisterScene(name, () =>
		{
			Make.Add<EventSystem>("EventSystem");
			Rig.Build();
			Windows.Build();
			Shop.Build();
			Book.Build();
			Component test = Make.Go(name).AddComponent(type);
			if (test is TestShopItems)
			{
				Shop.Test((TestShopItems)test);
			}
			if (test is TestMenu)
			{
				((TestMenu)test).window = GameObject.FindGameObjectWithTag("CreditsMenu").GetComponent<WindowBase>();
			}
			Make.Fill(test, null);
			// a button for each method of the test that its player presses (TestUISounds.PlayBack, GravityTest.Calibrate)
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				Make.Button(method.Name, test.transform, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), test, method));
			}
			// the results window reads the running game's state (which resets its water) and the player's death
			if (test is TestResultWindow)
			{
				GameManager.EventHandler = UnityEngine.Object.FindObjectOfType<vp_FPPlayerEventHandler>();
				RunningGame.instance = Make.Add<RunningGame>("Game");
				Make.Filled<Water>("Water");
				RunningGame.state = Make.Add<RunningGameState>("RunningGameState");
				RunningGame.state.RestoreReferences();
			}
		});
		return name;
	}
}
