// Replacement for UFPS: a weapon child of the player, shown while the weapon handler wields it.
using UnityEngine;

public class vp_FPWeapon : vp_Component
{
	bool wielded;

	public bool Wielded { get { return wielded && gameObject.activeInHierarchy; } }

	// the model is the weapon's first child, or the weapon object itself
	public GameObject WeaponModel { get { return transform.childCount > 0 ? transform.GetChild(0).gameObject : gameObject; } }

	public void Wield(bool wield)
	{
		wielded = wield;
		gameObject.SetActive(wield);
	}
}
