using UnityEngine;
using UnityEngine.UI;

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

	static SpriteResolver Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<SpriteResolver>();

				if (instance == null)
				{
					instance = new GameObject("SpriteResolver", typeof(SpriteResolver)).GetComponent<SpriteResolver>();
					DontDestroyOnLoad(instance);
				}
			}

			return instance;
		}
	}

	void Awake()
	{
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
