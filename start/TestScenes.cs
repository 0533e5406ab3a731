// The game's test scenes: the windows of the main scene and the test component, started by its name (`-- ShopTest`).
using System;
using UnityEngine;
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
		});
		return name;
	}
}
