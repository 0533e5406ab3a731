/*
 * Shows the wielded weapon and its ammo. Weapon indices from the event handler start at 1, and
 * activeWeapon stores them minus one. The first child holds one image per weapon and the second
 * child's first child holds ammo images. Each frame an "ammo/max" label is written for ranged
 * weapons 6–8. Event handlers update the images when the weapon changes. After an attack, a ranged
 * weapon that has run out of ammo is switched to its melee counterpart.
 */
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class WeaponIndicator : UFPSBehaviour
{
	public Text AmmoLabel;

	private GameObject[] weaponImages;
	private GameObject[] ammoImages;

	private int activeWeapon = -1;


	void Awake()
	{
		register = true;
		collectImages();
	}

	override public void OnEnable()
	{
		base.OnEnable();
		
		if (eventHandler)
		{
			activeWeapon = eventHandler.CurrentWeaponIndex.Get() - 1;
			updateWeaponImages();
			updateAmmoImages();
		}
	}

	void Update()
	{
		// Indices 6–8 give ammo index 0–2, a ranged weapon, and the label shows "07/12"-style counts.
		// Indices 10–12 give 4–6 and show "00/00".
		int ammoIndex = activeWeapon - 5;
		if (ammoIndex >= 0 && ammoIndex <= 2 && eventHandler.CurrentWeaponWielded.Get())
		{
			AmmoLabel.text = eventHandler.CurrentWeaponAmmoCount.Get ().ToString("D2") + "/" + eventHandler.CurrentWeaponMaxAmmoCount.Get ().ToString("D2");
		}

		if (ammoIndex >= 4 && ammoIndex <= 6 && eventHandler.CurrentWeaponWielded.Get())
		{
			AmmoLabel.text = "00/00";
		}
	}

	void collectImages()
	{
		// The hierarchy order sets the image order. Weapon image i stands for weapon index i+1.
		weaponImages = transform.GetChild(0).Cast<Transform>().Select (t => t.gameObject).ToArray();
		ammoImages = transform.GetChild(1).GetChild(0).Cast<Transform>().Select (t => t.gameObject).ToArray();
	}

	void updateWeaponImages()
	{
		for (int i = 0; i < weaponImages.Length; ++i)
		{
			activateWeapon (i, i == activeWeapon);
		}
	}

	void updateAmmoImages()
	{
		// Indices 10–12 map down by 4 onto the same ammo images as 6–8. The label is shown only
		// when some ammo image matches, so melee-only weapons hide it.
		int ammoIndex = activeWeapon - 5;
		if (ammoIndex > 3)
			ammoIndex -= 4;

		AmmoLabel.gameObject.SetActive (false);

		for (int i = 0; i < ammoImages.Length; ++i)
		{
			activateAmmo (i, i == ammoIndex);
			if (i == ammoIndex)
				AmmoLabel.gameObject.SetActive(true);
		}
	}

	void activateWeapon(int index, bool enabled)
	{
		weaponImages[index].SetActive(enabled);
	}

	void activateAmmo(int index, bool enabled)
	{
		ammoImages[index].SetActive(enabled);
	}

	protected virtual void OnStart_SetWeapon()
	{
		int weapon = (int) eventHandler.SetWeapon.Argument;
		activeWeapon = weapon - 1;

		updateWeaponImages();
		updateAmmoImages();
	}
	
	protected virtual void OnStop_SetWeapon()
	{
		if (activeWeapon >= 0)
		{
			eventHandler.CurrentWeaponAmmoCount.Set(eventHandler.CurrentWeaponMaxAmmoCount.Get());
		}
	}

	protected virtual void OnStop_Attack()
	{
		// A ranged weapon (6–8) with no ammo is switched to index plus 4 (10–12), unless pickups
		// are ranged-only.
		int curWeaponIndex = 	eventHandler.CurrentWeaponIndex.Get();
		if (curWeaponIndex >= (int) HeroWeapon.WEAPON_NAILGUN && curWeaponIndex <= (int) HeroWeapon.WEAPON_BOOMSTICK)
		{
			int ammo = eventHandler.CurrentWeaponAmmoCount.Get();

			// Force a weapon switch to the melee version if we have run out of ammo
			if (ammo == 0 && !WeaponPickup.RangeOnly)
			{
				eventHandler.SetWeapon.TryStart(curWeaponIndex + 4);
			}
		}
	}
}
