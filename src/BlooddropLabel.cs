using UnityEngine;
using UnityEngine.UI;

public class BlooddropLabel : UFPSBehaviour
{

	private Text label;
	// Use this for initialization
	void Awake ()
	{
		label = GetComponent<Text>();
		label.text = "0";
	}
	
	// Update is called once per frame
	void Update () {
		if (eventHandler != null)
		{
			int blooddrops = eventHandler.Blooddrops.Get();
			label.text = blooddrops.ToString();
		}
	}

}
