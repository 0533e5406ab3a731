/*
 * Shows player health as a row of unit icons. Each frame it polls the player damage handler for
 * current and maximum health. The maximum is 3 plus the level of the health upgrade item. When
 * that level changes, the handler is refilled to the new maximum, and updateState shows exactly as
 * many unit icons and dividers as the maximum allows.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : UFPSBehaviour
{
	public RectTransform HealthUnits;
	public RectTransform Dividers;

	public Color Healthy;
	public Color Bad;
	public Color Empty;

	/// <summary>
	/// Set in OnEnable from the event handler. Update assumes it is present.
	/// </summary>
	private vp_DamageHandler damageHandler;

	private Item item;
	/// <summary>
	/// Both start at -1, so the first Update always counts as a change and redraws.
	/// </summary>
	private int currentHealth = -1;
	private int currentMaxHealth = -1;


	void Awake()
	{
		this.register = true;
	}

	override public void OnEnable()
	{
		base.OnEnable();

		if (eventHandler)
		{
			damageHandler = eventHandler.GetComponent<vp_FPPlayerDamageHandler>();
			updateState();
		}

		item = GameData.GetItem("UP_HEALTH_UPGRADE");
	}

	void Update()
	{
		int maxHealth = 3 + item.CurrentLevel;
		if (currentMaxHealth != maxHealth)
		{
			currentMaxHealth = maxHealth;
			damageHandler.MaxHealth = maxHealth;
			// Changing the maximum also refills health to full, so an upgrade gives full health.
			damageHandler.m_CurrentHealth = maxHealth;
			updateState();
		}

		int health = Mathf.RoundToInt(damageHandler.m_CurrentHealth);
		if (currentHealth != health)
		{
			currentHealth = health;

			// With max 4 and health 3, it is 1, so slot 0 turns Empty, slots 1–2 turn Healthy and
			// slot 3 turns Bad.
			int lostUnits = Mathf.RoundToInt(damageHandler.MaxHealth - damageHandler.m_CurrentHealth);
			for (int i = 0; i < HealthUnits.childCount; ++i)
			{
				Image unit = HealthUnits.GetChild(i).GetComponent<Image>();

				// Filled
				if (i >= lostUnits)
				{
					// Last position
					if (i == damageHandler.MaxHealth - 1)
					{
						unit.color = Bad;
					}
					else
					{
						unit.color = Healthy;
					}
				}
				// Unfilled
				else
				{
					unit.color = Empty;
				}
			}
		}
	}

	/// <summary>
	/// Shows only as many icons and dividers as the current maximum health.
	/// </summary>
	void updateState()
	{
		for (int i = 0; i < HealthUnits.childCount; ++i)
		{
			Transform child = HealthUnits.GetChild(i);
			child.gameObject.SetActive(i < damageHandler.MaxHealth);
		}

		for (int i = 0; i < Dividers.childCount; ++i)
		{
			Dividers.GetChild(i).gameObject.SetActive(i < damageHandler.MaxHealth);
		}
	}
}
