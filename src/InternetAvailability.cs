/*
 * Publishes a rough connectivity status. It announces Verifying on Start, then one frame later
 * sets Unavailable or Connected from the platform's reachability flag.
 */
using System;
using System.Collections;
using UnityEngine;

public class InternetAvailability : MonoBehaviour
{
	public enum Status
	{
		Verifying, Unavailable, Error, PortalDetected, Connected
	}

	public static InternetAvailability Instance { get; private set; }

	public Status status = Status.Verifying;

	public event Action<Status> availabilityChanged;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		StartCoroutine(check());
	}

	IEnumerator check()
	{
		if (availabilityChanged != null)
			availabilityChanged(status);
		// The one-frame wait lets components that subscribe in a later Start still receive the
		// final status.
		yield return null;
		status = Application.internetReachability == NetworkReachability.NotReachable ? Status.Unavailable : Status.Connected;
		if (availabilityChanged != null)
			availabilityChanged(status);
	}
}
