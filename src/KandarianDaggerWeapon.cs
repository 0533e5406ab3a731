/*
 * A coroutine drives the dagger attack: progress drains from 1 to 0, then the sound plays and a
 * shock wave spawns, then progress refills.
 */
using System.Collections;
using UnityEngine;

public class KandarianDaggerWeapon : UFPSBehaviour
{
	public GameObject ShockWavePrefab;
	public AudioCollection AttackAudio;

	private bool charging;

	public void UpdateConfiguration()
	{
	}

	void Update()
	{
		if (!charging && eventHandler.Attack.Active)
			StartCoroutine(attack());
	}

	// Discharges over the discharge time, releases the shock wave, then recharges
	IEnumerator attack()
	{
		charging = true;
		float discharge = GameSettings.KandarianDaggerDischargeTime;
		// With a discharge time of 0.5, progress reads 0.5 at 0.25; a time of 0 or less releases
		// the wave at once.
		for (float t = 0f; t < discharge; t += Time.deltaTime)
		{
			eventHandler.AttackProgress.Set(1f - t / discharge);
			yield return null;
		}

		if (AttackAudio != null)
			AttackAudio.Play(transform.position);
		PoolManager.Spawn(ShockWavePrefab, eventHandler.transform.position, Quaternion.identity);

		float recharge = GameSettings.KandarianDaggerRechargeTime;
		for (float t = 0f; t < recharge; t += Time.deltaTime)
		{
			eventHandler.AttackProgress.Set(t / recharge);
			yield return null;
		}
		eventHandler.AttackProgress.Set(1f);
		charging = false;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		// A coroutine stopped by deactivating the GameObject never reaches its end, so the flag is
		// cleared here to let attacks start again.
		charging = false;
	}
}
