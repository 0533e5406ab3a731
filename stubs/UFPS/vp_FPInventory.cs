// Replacement for UFPS: the player's inventory, one unit bank (ammo) per shooter weapon.
using System.Collections.Generic;
using UnityEngine;

public class vp_ItemInstance
{
	public Object Type;
}

public class vp_UnitBankInstance : vp_ItemInstance
{
	public int Capacity;
	public int Count;
	public bool IsInternal;
}

public class vp_FPInventory : MonoBehaviour
{
	List<vp_UnitBankInstance> unitBanks;

	// a bank's Type is its weapon's GameObject, named like the weapon ("Nailgun", "Revolver", "Boomstick")
	public List<vp_UnitBankInstance> UnitBankInstances
	{
		get
		{
			if (unitBanks == null)
			{
				unitBanks = new List<vp_UnitBankInstance>();
				foreach (vp_FPWeaponShooter shooter in GetComponentsInChildren<vp_FPWeaponShooter>(true))
					unitBanks.Add(new vp_UnitBankInstance { Type = shooter.gameObject });
			}
			return unitBanks;
		}
	}

	public vp_UnitBankInstance GetUnitBank(vp_FPWeapon weapon)
	{
		return weapon == null ? null : UnitBankInstances.Find(bank => bank.Type == weapon.gameObject);
	}
}
