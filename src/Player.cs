/*
 * Turns controller collisions with Trees or Enemies into damage. Tree hits push the player and
 * shake the camera depending on which side was hit. Enemy hits count only near the front and use
 * the enemy's damage provider. Each hit sets recentHit, which blocks further hits for one second,
 * and damage reaches the damage handler only when the rabbit's foot effect's CountHit allows it.
 * Inventory events switch child effects on or off, and UpdateWeapons sets ammo capacities and
 * refreshes weapon configurations.
 */
using UnityEngine;

public class Player : UFPSBehaviour {

	public bool Invincible = false;

    static public bool BoostActive = false;

    vp_DamageHandler damageHandler;
    /// <summary>
    /// Bit mask of the Trees and Enemies layers, built in OnEnable and tested against the bit of
    /// the hit object's layer.
    /// </summary>
    int KillLayers;
	UnityEngine.EventSystems.PhysicsRaycaster raycaster;	
	RabbitsFootEffect rfEffect;
	DeaditeOffEffect doEffect;
	FBombEffect fbEffect;
	CharacterController controller;

	bool recentHit;

	public void Awake()
	{
		rfEffect = GetComponentInChildren<RabbitsFootEffect> (true);
		doEffect = GetComponentInChildren<DeaditeOffEffect> (true);
		fbEffect = GetComponentInChildren<FBombEffect> (true);
		controller = GetComponent<CharacterController> ();
	}

    override public void OnEnable()
    {
        base.OnEnable();
        KillLayers = LayerMask.GetMask("Trees", "Enemies");
        damageHandler = GetComponent<vp_DamageHandler>();

		raycaster = GetComponentInChildren<UnityEngine.EventSystems.PhysicsRaycaster> (); 
				
    }

	void OnStart_Countdown()
	{
		DisableRaycaster ();
	}

	public void DisableRaycaster()
	{
		raycaster.enabled = false;
	}

	public void EnableRaycaster()
	{
		raycaster.enabled = true;
	}
	
	// Damage will be cumulative depending on the special abilities at the time
	public void DoBlockDamage(int damage)
	{
		// Integer damage is converted to float and sent as Deadite damage through the same
		// recentHit-guarded path.
		doDamage ((float) damage, DamageType.Deadite);
	}
	   

    void OnControllerColliderHit(ControllerColliderHit collider)
    {
        if (recentHit)
        {
            return;
        }

        // Example: an object on layer 9 gives 1 << 9 = 512, which stays nonzero after the AND only
        // if layer 9 is in KillLayers.
        int selectedLayer = 1 << collider.gameObject.layer;

        if ((selectedLayer & KillLayers) > 0)
        {
			// Handle swinging branch
			if(collider.gameObject.layer == LayerMask.NameToLayer("Trees"))
			{
				Vector3 point = transform.InverseTransformPoint(collider.point);
				vp_FPController fpController = gameObject.GetComponent<vp_FPController>();

				// Angle between the contact normal and the player's forward. At 160 degrees or
				// more the hit counts as a front impact for 2 damage; anything less is a side
				// impact for 1.
				float angle = Vector3.Angle(collider.normal, transform.forward);
				float damage = 2f;

				// Check if side impact
				if(angle < 160f)
				{
					damage = 1f;

					// Check to see if we hit on left or right side
					if(point.x > 0.1)
					{
						RunningGame.EventHandler.HeadImpact.Send(0.2f);
						RunningGame.EventHandler.BombShake.Send(0.15f);
						fpController.AddForce(new Vector3(-0.15f, 0f, 0f));
					}
					else if(point.x < -0.1)
					{
						RunningGame.EventHandler.HeadImpact.Send(-0.2f);
						RunningGame.EventHandler.BombShake.Send(0.15f);
						fpController.AddForce(new Vector3(0.15f, 0f, 0f));
					}
				}
				else // Or front impact
				{
					RunningGame.EventHandler.BombShake.Send(0.15f);
					fpController.AddForce(new Vector3(0f, 0f, -0.5f));
				}
				
				doDamage (damage, DamageType.Trauma);
			}
			else
			{
	            Vector3 point = transform.InverseTransformPoint(collider.point);            
				point.y = 0f;
				// Forward offset of the contact as a fraction of the capsule radius plus skin
				// width: with radius 0.5 and skin 0.08, a point 0.3 ahead gives about 0.52, above
				// the 0.35 cutoff.
				float dr = point.z / (controller.radius + controller.skinWidth);

                // only count hits towards the front
                if(dr > 0.35f)
                {
					EnemyDamageProvider dp = collider.gameObject.GetComponentInParent<EnemyDamageProvider>();

					// A missing or disabled provider returns before doDamage, so recentHit is not
					// set and a later hit can still count.
					if(dp == null || !dp.enabled)
						return;

					doDamage (dp, dp.DamageType);
                }
			}
        }
    }
	
	void doDamage(float damage, DamageType damageType)
	{
		// Set before CountHit is consulted, so the one-second block starts even when no damage is
		// applied.
		recentHit = true;

		// Set time to reset for recenthit
		vp_Timer.In(1.0f, delegate() {
			recentHit = false;
		});
		if(rfEffect.CountHit())
			damageHandler.Damage (damage, damageType);	
	}

	void doDamage(EnemyDamageProvider dp, DamageType damageType)
	{
		recentHit = true;
		
		// Set time to reset for recenthit
		vp_Timer.In(1.0f, delegate() {
			recentHit = false;
		});
		if(rfEffect.CountHit())
		{
			// Play the impact audio
			if(dp.ImpactAudio != null)
			{
				dp.ImpactAudio.Play(transform.position);
			}
			damageHandler.Damage (dp.DamageInflicted, damageType);
		}
	}


	// -------- EVENTS FROM CELLS -------

	void CloseDoor()
	{		
		IntroCabin cabin = FindObjectOfType<IntroCabin>();
		
		cabin.StartDoorCloseAnimation ();
	}

	void EndIntro()
	{
		IntroCabin cabin = FindObjectOfType<IntroCabin>();

		cabin.Welcome.Play(Vector3.zero);

		GameLoop.ExecuteCommand (GameCommand.EnterCabin);
	}
	
	// --------- EVENTS FROM INVENTORY -------
	
	
	public void UseHealthPacks()
	{
		GameData.ShowHealthPickups = true;		
	}
	
	public void UseFBomb()
	{
		if(fbEffect != null)
			fbEffect.enabled = true;
	}
	
	public void UseRabbitsFoot()
	{
		if(rfEffect != null)
		{
			rfEffect.enabled = true;
		}
	}
	
	public void DeaditeOff()
	{
		if(doEffect != null)
			doEffect.enabled = true;
	}
	
	public void Reset()
	{
		if(rfEffect != null)
			rfEffect.enabled = false;
		
		if(doEffect != null)
			doEffect.enabled = false;
	}
	

	public void UpdateWeapons()
	{
		vp_FPInventory inventory = GetComponent<vp_FPInventory> ();

		foreach(vp_ItemInstance instance in inventory.UnitBankInstances)
        {
			vp_UnitBankInstance um = instance as vp_UnitBankInstance;
			
            if (um != null && !um.IsInternal)
            {
				switch(um.Type.name)
				{
				case "Boomstick":
					um.Capacity = GameData.GetItem ("WP_BOOMSTICK").GetAmmo ();
					break;
				case "Revolver":
					um.Capacity = GameData.GetItem ("WP_REVOLVER").GetAmmo ();
					break;
				case "Nailgun":
					um.Capacity = GameData.GetItem ("WP_NAILGUN").GetAmmo ();
					break;
				default:
                    // Unit banks that match no listed weapon get a capacity one below
                    // int.MaxValue.
                    um.Capacity = 2147483646;                    
					break;
				}
			}
		}

		// The true argument includes inactive children, so weapons not currently shown are
		// refreshed too.
		MeleeWeapon[] meleeWeapons = GetComponentsInChildren<MeleeWeapon> (true);

		foreach(MeleeWeapon mw in meleeWeapons)
		{
			mw.UpdateConfiguration ();
		}

		vp_FPWeaponShooter[] shooters = GetComponentsInChildren<vp_FPWeaponShooter> (true);
		
		foreach(vp_FPWeaponShooter shooter in shooters)
		{
			shooter.UpdateConfiguration ();
		}

        KandarianDaggerWeapon[] kandarians = GetComponentsInChildren<KandarianDaggerWeapon>(true);

        foreach (KandarianDaggerWeapon kandDag in kandarians)
        {
            kandDag.UpdateConfiguration();
        }
	}
}
