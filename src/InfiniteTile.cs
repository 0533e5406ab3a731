/*
 * Manages what lives on one spawned level tile: its randomly enabled children, the pickups placed
 * on it, and the LOD components of the tile and those pickups. When a new tile gets its
 * coordinates, it picks one pickup layout and fills it using Gameplay's chances for the tile's
 * row; later coordinate updates only change LOD. Disabling the tile removes its pickups.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * This component identifies every GameObject that should be recycled every time its associated tile moves out of the visible region.
 **/
public class InfiniteTile : MonoBehaviour
{
	public List<GameObject> PickupLocations;

	private List<Pickup> pickups = new List<Pickup>();
	private List<LOD> lods = new List<LOD>();
	private Vector2i coordinate;
	private EnableRandomly[] enableRandomly;

	void Awake()
	{
		// Includes inactive children, so objects switched off by an earlier roll are found again.
		enableRandomly = GetComponentsInChildren<EnableRandomly>(true);
	}

	public void OnEnable()
	{
		if(enableRandomly != null)
		{
			for(int i=0; i<enableRandomly.Length; ++i)
				enableRandomly[i].Reroll();
		}
	}
	
	public void OnDisable()
	{
		ClearPickups();

		LOD lod = GetComponent<LOD>();
		if(lod)
			lod.SetLOD(4);
	}

	public void AddLOD()
	{
		LOD lod = GetComponent<LOD>();
		if(lod)
			lods.Add(lod);
	}

	public void SetCoordinates(Vector2i coords, bool newTile)
	{
		coordinate = coords;

		// The LOD level is the larger of the column distance and the rows ahead; e.g. (-2,1) gives
		// 2 and (0,3) gives 3.
		int lod = Mathf.Max(Mathf.Abs(coords.x), coords.y);
		// Pickups spawn after coordinate is stored, since SpawnPickups reads the row from it.
		if(newTile == true)
		{
			SpawnPickups();
		}
		for(int i=0; i<lods.Count; ++i)
		{
			lods[i].SetLOD(lod);
		}
	}

	public void RemovePickup(Pickup p)
	{
		bool removed = false;
		// The entry is nulled rather than removed, so the list keeps its length; ClearPickups
		// skips nulls and reports any entry still set after Remove.
		for(int i=0; i<pickups.Count; ++i)
		{
			if(pickups[i] == p)
			{
				pickups[i] = null;
				removed = true;
				break;
			}
		}

		if(!removed)
		{
			Debug.LogError("Pickup: " + p.name + " not on tile: " + name + "!");
		}
	}

	public void ClearPickups()
	{
		for(int i=0; i<pickups.Count; ++i)
		{
			Pickup p = pickups[i];
			if(p != null)
			{
				p.Remove();
			}
		}

	
		for(int i=0; i<pickups.Count; ++i)
		{	
			if(pickups[i] != null)
				Debug.LogError("Pickup: " + pickups[i].name + " has not been deleted!");
		}


		// lods is rebuilt to hold only this tile's own LOD; pickups add theirs again when spawned.
		pickups.Clear();
		lods.Clear();

		AddLOD();
	}

	public void SpawnPickups()
	{
		ClearPickups();

		if(PickupLocations != null && PickupLocations.Count > 0 && GameManager.SpawnPickups)
		{
			int index = UnityEngine.Random.Range(0, PickupLocations.Count);
			GameObject locations = PickupLocations[index];

			// The row, i.e. ranks ahead, serves as Gameplay's lookahead slot.
			int rank = coordinate.y;
			int amount = Gameplay.BlooddropRange(rank).IntValue;
			bool weapon = UnityEngine.Random.value <= Gameplay.WeaponChance(rank).FloatValue;
			bool ammo = UnityEngine.Random.value <= Gameplay.AmmoChance(rank).FloatValue;
			bool spell = UnityEngine.Random.value <= Gameplay.SpellpieceChance(rank).FloatValue;
			bool health = UnityEngine.Random.value <= Gameplay.HealthChance(rank).FloatValue;

			// make sure we don't spawn weapons/spells that we didn't unlock yet
			weapon = weapon && GameData.HasUnlockedWeapons;
			ammo = ammo && GameData.HasUnlockedRangeWeapon;
			spell = spell && GameData.HasUnlockedSpellPieces;

			// we need an additional slot for each item we'll be spawning
			int slots = 0;
			if(weapon) slots++;
			if(ammo) slots++;
			if(spell) slots++;
			if(health) slots++;

			int children = locations.transform.childCount;
			// If blood plus item slots exceed the location's children, blood is reduced so
			// everything fits; e.g. 6 children, 5 blood and 2 items give 3 blood.
			int range = amount+slots;
			if(range > children)
				amount = children-slots;

			// Blood takes a contiguous run from a random start, then each item takes the next
			// child in the order weapon, ammo, spell, health; e.g. 10 children, 4 blood and 1 item
			// give a start from 0 to 4.
			int start = UnityEngine.Random.Range(0, Mathf.Max(0, children-range));

			PickupParameters pickupParameters = Configuration.Instance.Pickups;

			int loc;
			for(loc=start; loc<start+amount; ++loc)
			{
				// Spawned unparented and then attached with local values kept, so each pickup sits
				// at its slot child's origin.
				Pickup blood = PoolManagerExtensions.Spawn<Pickup>(pickupParameters.BloodPickupPrefab, Vector3.zero, default(Quaternion), null);
				blood.transform.SetParent(locations.transform.GetChild(loc).transform, false);
				addPickup(blood);
			}
			
			if(weapon)
			{
				Pickup p = PoolManagerExtensions.Spawn<Pickup>(pickupParameters.WeaponPickupPrefab, Vector3.zero, default(Quaternion), null);
				p.transform.SetParent(locations.transform.GetChild(loc++).transform, false);
				addPickup(p);
			}

			if(ammo)
			{
				Pickup p = PoolManagerExtensions.Spawn<Pickup>(pickupParameters.AmmoPickupPrefab, Vector3.zero, default(Quaternion), null);
				p.transform.SetParent(locations.transform.GetChild(loc++).transform, false);
				addPickup(p);
			}

			if(spell)
			{
				Pickup p = PoolManagerExtensions.Spawn<Pickup>(pickupParameters.SpellPickupPrefab, Vector3.zero, default(Quaternion), null);
				p.transform.SetParent(locations.transform.GetChild(loc++).transform, false);
				addPickup(p);
			}

			if(health)
			{
				Pickup p = PoolManagerExtensions.Spawn<Pickup>(pickupParameters.HealthPickupPrefab, Vector3.zero, default(Quaternion), null);
				p.transform.SetParent(locations.transform.GetChild(loc++).transform, false);
				addPickup(p);
			}
		}
	}

	void addPickup(Pickup pickup)
	{
		// Registering the pickup's LOD lets SetCoordinates update it together with the tile.
		LOD lod = pickup.GetComponent<LOD>();
		if(lod)
			lods.Add(lod);

		pickup.SetTile(this);
		pickups.Add(pickup);
	}

	Vector3 projectPointOnWorld(Vector3 point)
    {
        // Casts down from 100 units above the point against the Terrain layer and returns
        // Vector3.zero on a miss.
        point += Vector3.up * 100.0f;
        Ray ray = new Ray(point, -Vector3.up);

        RaycastHit hit;
	    if (Physics.Raycast(ray, out hit, 20000, LayerMask.GetMask("Terrain")))
	    {
	        return hit.point;
	    }

	    return Vector3.zero;
    }


}
