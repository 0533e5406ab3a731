/*
 * Recycles a pooled object Duration seconds after each enable; if it is disabled first, the timer
 * stops and the object is queued with PoolManager.RecycleNextFrame instead.
 */
using UnityEngine;
using System.Collections;

public class RecycleAfter : MonoBehaviour {
	public float Duration;

	private bool alive;
	private IEnumerator timeout;

	void OnEnable()
	{
		timeout = waitForTimeout();
		StartCoroutine(timeout);
	}

	void OnDisable()
	{
		if(gameObject.activeSelf) gameObject.SetActive(false);
		if (timeout != null)
		{
			StopCoroutine(timeout);
			timeout = null;
		}
		
		if(alive) 
		{
			PoolManager.RecycleNextFrame(gameObject);
			alive = false;
		}
	}

	private IEnumerator waitForTimeout()
	{
		alive = true;
		yield return new WaitForSeconds(Duration);
		// Cleared before Recycle so that a later OnDisable skips the second recycle path.
		alive = false;
		timeout = null;
		gameObject.Recycle();
	}
}
