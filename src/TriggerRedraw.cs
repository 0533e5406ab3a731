using UnityEngine;
using UnityEngine.UI;

public class TriggerRedraw : MonoBehaviour {

		Graphic g;

		void Start () {
				g = GetComponent<Graphic> ();
		}
	
		// Update is called once per frame
		void Update () {
				g.SetVerticesDirty ();
		}
}
