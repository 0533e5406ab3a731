// Replacement for UFPS: the player's weapon handler, switching among the vp_FPWeapon children (index 1.. in child order) and providing the current weapon's values.
using System.Collections.Generic;
using UnityEngine;

public class vp_FPWeaponHandler : vp_Component
{
	public float SwitchDuration = 0.3f;

	List<vp_FPWeapon> weapons;
	int currentIndex;

	vp_FPPlayerEventHandler Player { get { return EventHandler as vp_FPPlayerEventHandler; } }

	public List<vp_FPWeapon> Weapons
	{
		get
		{
			if (weapons == null)
				weapons = new List<vp_FPWeapon>(GetComponentsInChildren<vp_FPWeapon>(true));
			return weapons;
		}
	}

	public vp_FPWeapon CurrentWeapon { get { return currentIndex > 0 ? Weapons[currentIndex - 1] : null; } }

	vp_UnitBankInstance CurrentBank
	{
		get
		{
			vp_FPInventory inventory = GetComponent<vp_FPInventory>();
			return inventory == null ? null : inventory.GetUnitBank(CurrentWeapon);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (Player != null)
			Player.SetWeapon.AutoDuration = SwitchDuration;
	}

	protected virtual bool CanStart_SetWeapon()
	{
		int index = Player.SetWeapon.Argument is int ? (int)Player.SetWeapon.Argument : 0;
		return index >= 1 && index <= Weapons.Count;
	}

	protected virtual void OnStart_SetWeapon()
	{
		// The weapon is switched at once when SetWeapon starts, not after the old weapon is put
		// away as in UFPS.
		currentIndex = (int)Player.SetWeapon.Argument;
		for (int i = 0; i < Weapons.Count; i++)
			Weapons[i].Wield(i == currentIndex - 1);
	}

	protected virtual bool CanStart_Attack()
	{
		return CurrentWeapon != null && CurrentWeapon.Wielded;
	}

	protected virtual int OnValue_CurrentWeaponIndex
	{
		get { return currentIndex; }
	}

	protected virtual bool OnValue_CurrentWeaponWielded
	{
		get { return CurrentWeapon != null && CurrentWeapon.Wielded; }
	}

	// setting puts that many rounds in the current weapon, within the bank's capacity
	protected virtual int OnValue_CurrentWeaponAmmoCount
	{
		get { return CurrentBank == null ? 0 : CurrentBank.Count; }
		set
		{
			vp_UnitBankInstance bank = CurrentBank;
			if (bank != null)
				bank.Count = Mathf.Clamp(value, 0, bank.Capacity);
		}
	}

	protected virtual int OnValue_CurrentWeaponMaxAmmoCount
	{
		get { return CurrentBank == null ? 0 : CurrentBank.Capacity; }
	}
}
