/*
 * Holds the pickup prefabs behind a static Instance that Awake sets and keeps across scene loads;
 * Instance is null until a Configuration has awoken, and a later one replaces it.
 */
using UnityEngine;
using System;

[Serializable]
public class PickupParameters
{
	public Pickup WeaponPickupPrefab;
	public Pickup AmmoPickupPrefab;
	public Pickup BloodPickupPrefab;
	public Pickup HealthPickupPrefab;
	public Pickup SpellPickupPrefab;
}

public class Configuration:MonoBehaviour
{
	public PickupParameters Pickups = new PickupParameters();

	void Awake()
	{
		DontDestroyOnLoad(this);
		instance = this;
	}

	static Configuration instance;

	public static Configuration Instance { get { return instance; } }
}
