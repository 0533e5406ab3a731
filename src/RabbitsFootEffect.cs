/*
 * Absorbs up to NumHits hits while enabled. Enabling sets Player.BoostActive and the animator's
 * enabled flag, and disabling clears both. The last absorbed hit or the player's death disables
 * the charm.
 */
using UnityEngine;

public class RabbitsFootEffect : MonoBehaviour
{
	public int NumHits = 5;

	private vp_FPPlayerEventHandler events;
	private Animator animator;
	
	private int enabledParam;
	private int hitParam;
	
	private int hit;
	
	void Awake()
	{
		events = FindObjectOfType<vp_FPPlayerEventHandler>();
		animator = GetComponent<Animator>();
		
		enabledParam = Animator.StringToHash("enabled");
		hitParam = Animator.StringToHash("hit");
		
		if (events != null)
		{
			events.Register(this);
		}
	}
	
	void OnEnable()
	{
		Player.BoostActive = true;
		
		hit = 0;
		
		animator.SetBool(enabledParam, true);
	}
	
	void OnDisable()
	{
		animator.SetBool(enabledParam, false);
		
		Player.BoostActive = false;
	}
	
	void OnStart_Dead()
	{
		enabled = false;
	}
	
	public bool CountHit()
	{
		if (!enabled)
			return true;
		
		animator.SetTrigger(hitParam);
		
		// With NumHits 5, the fifth call sees hit 4 and disables the charm, yet still returns
		// false, so all five hits are absorbed.
		if (hit + 1 >= NumHits)
			enabled = false;
		
		hit++;
		
		return false;
	}
}
