/*
 * Reroll activates the object when Random.value is at most probability, so 1 always activates it
 * and 0.5 about half the time.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class EnableRandomly : MonoBehaviour {
	[Range(0, 1)]
	[UnityEngine.Serialization.FormerlySerializedAs("propability")]
	public float probability = .5f;

	public void Reroll() {
	    gameObject.SetActive(Random.value <= probability);
	}
}
