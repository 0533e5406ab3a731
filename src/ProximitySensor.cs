/*
 * Makes the sphere collider a trigger and sends PlayerProximity true on entry and false on exit.
 */
using UnityEngine;

public class ProximitySensor : MonoBehaviour 
{
	void Awake()
	{
		GetComponent<SphereCollider>().isTrigger = true;
		gameObject.layer = LayerMask.NameToLayer("ProximitySensor");
	}

	void OnTriggerEnter(Collider other)
	{
		SendMessage("PlayerProximity", true);
	}

	void OnTriggerExit()
	{
		SendMessage("PlayerProximity", false);
	}
}
