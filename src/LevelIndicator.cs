/*
 * Shows a level either as a row of symbol images or, when the count is above five and a numeric
 * indicator is assigned, as a number. Populate must run first. It stores the capacity, hides the
 * whole object when the capacity is below one, and sets the icon and description. It also clones
 * the first child of Indicator until there are as many symbols as the capacity. SetCurrent then
 * marks the first current symbols as achieved and the rest up to the capacity as available, or
 * writes the number into the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIndicator : MonoBehaviour {

	/// <summary>
	/// Capacities up to this count use symbols; larger ones switch to the numeric indicator when
	/// one is assigned.
	/// </summary>
	const int maxSymbolic = 5;

	public Image LevelIcon;
	public Text LevelDescription;
	public Sprite LevelAvailableSprite;
	public Sprite LevelAchievedSprite;
	public RectTransform Indicator;
	public RectTransform NumericIndicator;
	public Text NumericIndicatorText;

	int capacity;
	Transform template;

	public void Populate(string id, string description, int available)
	{
		capacity = available;

		if (capacity >= 1)
		{
			if (LevelIcon)
			{
				if (LevelIcon.sprite == null)
				{
					// The lookup runs only when the icon has no sprite yet, so a sprite set in the
					// editor or by an earlier call is kept.
					LevelIcon.sprite = SpriteResolver.FindByName("ICON_" + id);
				}

				if (LevelIcon.sprite == null)
				{
					LevelIcon.gameObject.SetActive(false);
				}
				else
				{
					LevelIcon.gameObject.SetActive(true);
				}
			}

			if (LevelDescription)
			{
				if (string.IsNullOrEmpty(description))
				{
					LevelDescription.gameObject.SetActive(false);
				}
				else
				{
					LevelDescription.text = description;
					LevelDescription.gameObject.SetActive(true);
				}
			}

			if (capacity <= maxSymbolic || NumericIndicator == null)
			{
				if (NumericIndicator != null)
				{
					NumericIndicator.gameObject.SetActive(false);
				}

				if (Indicator == null)
				{
					Indicator = GetComponent<RectTransform>();
				}

				if (template == null)
				{
					// The first child is cached as the clone source. Symbols are never removed, so
					// a later smaller capacity relies on SetCurrent hiding the extras.
					template = Indicator.GetChild(0);
				}

				if (Indicator.childCount < available)
				{
					// Example: with one child and available 3, the loop clones the template for i
					// = 1 and i = 2, giving three symbols.
					for (int i = Indicator.childCount; i < available; i++)
					{
						if (i != 0)
						{
							Transform t = GameObject.Instantiate(template);
							t.name = template.name;
							t.SetParent(template.parent, false);
						}
					}
				}

				Indicator.gameObject.SetActive(true);
			}

			else
			{
				Indicator.gameObject.SetActive(false);
				NumericIndicator.gameObject.SetActive(true);
			}

			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public void SetCurrent(int current)
	{
		if (capacity <= maxSymbolic || NumericIndicatorText == null)
		{
			for (int i = 0; i < Indicator.childCount; i++)
			{
				Image target = Indicator.GetChild(i).GetComponent<Image>();

				// Example: current 2 and capacity 4 give two achieved symbols, two available ones,
				// and any further children hidden.
				if (i < current)
				{
					if (LevelAchievedSprite)
					{
						target.sprite = LevelAchievedSprite;
						target.gameObject.SetActive(true);
					}
					else
					{
						target.gameObject.SetActive(false);
					}
				}
				else
				{
					if (LevelAvailableSprite && i < capacity)
					{
						target.sprite = LevelAvailableSprite;
						target.gameObject.SetActive(true);
					}
					else
					{
						target.gameObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			NumericIndicatorText.text = current.ToString();
		}
	}
}
