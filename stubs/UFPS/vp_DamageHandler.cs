// Replacement for UFPS: health and death of anything that can be hurt, and the player's version starting the Dead activity.
using System.Collections.Generic;
using UnityEngine;

public class vp_DamageHandler : MonoBehaviour
{
	public float MaxHealth = 1f;
	public float m_CurrentHealth;
	public GameObject[] DeathSpawnObjects = new GameObject[0];

	static List<vp_DamageHandler> instances = new List<vp_DamageHandler>();

	public DamageType DeathDamageType { get; protected set; }

	// a copy, so handlers may die and leave the list while it is enumerated
	public static IEnumerable<vp_DamageHandler> ActiveInstances { get { return instances.ToArray(); } }

	protected virtual void Awake()
	{
		m_CurrentHealth = MaxHealth;
	}

	protected virtual void OnEnable()
	{
		instances.Add(this);
	}

	protected virtual void OnDisable()
	{
		instances.Remove(this);
	}

	public bool Alive()
	{
		return m_CurrentHealth > 0f;
	}

	public virtual void Damage(float damage, DamageType damageType)
	{
		if (!Alive())
			return;
		DeathDamageType = damageType;
		m_CurrentHealth = Mathf.Min(m_CurrentHealth - damage, MaxHealth);
		if (!Alive())
			SendMessage("Die");
	}

	public virtual void Die()
	{
		foreach (GameObject spawn in DeathSpawnObjects)
			if (spawn != null)
				Instantiate(spawn, transform.position, transform.rotation);
		gameObject.SetActive(false);
	}

	protected virtual void Reset()
	{
		m_CurrentHealth = MaxHealth;
	}

	// no bullet holes are made here
	protected void RemoveBulletHoles()
	{
	}
}

public class vp_PlayerDamageHandler : vp_DamageHandler
{
	vp_FPPlayerEventHandler Player { get { return GetComponent<vp_FPPlayerEventHandler>(); } }

	public override void Die()
	{
		if (Player != null && !Player.Dead.Active)
			Player.Dead.Start();
	}

	protected override void Reset()
	{
		base.Reset();
		if (Player != null)
			Player.Dead.Stop();
	}
}
