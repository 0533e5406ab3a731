/*
 * Looks up sprites by name across SpriteCollector components: one loaded from Resources under
 * "SpriteCollector" and each collector found in the loaded scenes. The resolver is a singleton
 * that is found or created on first use. Its collector list is rebuilt whenever the active scene
 * name differs from the one recorded in Awake. A lookup returns the first match, checking each
 * collector's Sprites before its images' sprites, and returns null when nothing matches.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Collections.Generic;

public class SpriteCollector : MonoBehaviour
{
	public Sprite[] Sprites;
    public Image[] image;
}

public class SpriteResolver : MonoBehaviour
{
	static SpriteResolver instance;
	List<SpriteCollector> collectors = new List<SpriteCollector>();
	string scene;

	static SpriteResolver Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<SpriteResolver>();

				if (instance == null)
				{
					// Only a resolver created here is kept across scene loads; one found in the
					// scene is not.
					instance = new GameObject("SpriteResolver", typeof(SpriteResolver)).GetComponent<SpriteResolver>();
					DontDestroyOnLoad(instance);
				}
			}

			return instance;
		}
	}

	void Awake()
	{
		scene = SceneManager.GetActiveScene().name;
		SpriteCollector prefabCollector = Resources.Load<SpriteCollector>("SpriteCollector");

		if (prefabCollector)
		{
			collectors.Add(prefabCollector);
		}

		SpriteCollector[] loadedCollectors = FindObjectsOfType<SpriteCollector>();

		if (loadedCollectors != null && loadedCollectors.Length > 0)
		{
			collectors.AddRange(loadedCollectors);
		}
	}

	public static Sprite FindByName(string name)
	{
		// A resolver kept from an earlier scene gathers the collectors of the loaded one again.
		if (Instance.scene != SceneManager.GetActiveScene().name)
		{
			instance.collectors.Clear();
			instance.Awake();
		}

		// Collectors are searched in the order added, so the Resources collector wins over scene
		// collectors on duplicate names.
		foreach (SpriteCollector collector in Instance.collectors)
		{
			foreach (Sprite sprite in collector.Sprites)
			{
                if (sprite.name == name)
                {
                    return sprite;
                }
            }
            foreach (Image img in collector.image)
            {
                if (img.sprite.name == name)
                {
                    return img.sprite;
                }
            }
        }

		return null;
	}
}
