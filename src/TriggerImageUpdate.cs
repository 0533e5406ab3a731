/*
 * Marks the sibling UI Graphic's vertices dirty every frame, forcing a mesh rebuild each frame; it
 * does nothing when no Graphic is attached.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerImageUpdate : MonoBehaviour 
{
	private Graphic graphic;

	// Use this for initialization
	void Start () 
	{
		graphic = GetComponent<Graphic>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(graphic != null)
		{
			graphic.SetVerticesDirty();
		}
	}
}
