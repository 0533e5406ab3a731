/*
 * Puts this object back on the ProximityTrigger layer every frame if its layer has changed.
 */
using UnityEngine;

public class ProximityTrigger : MonoBehaviour 
{
	int layer;

	void Awake()
	{
		layer = LayerMask.NameToLayer("ProximityTrigger");		
	}

	void Update()
	{
		if(gameObject.layer != layer)
			gameObject.layer = layer;
	}
}
