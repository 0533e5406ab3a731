/*
 * On Awake, adds a ScrollRect that scrolls horizontally only and clamps at the edges, and makes
 * the first child its content, so the object needs at least one child.
 */
using UnityEngine;

public class CreateScrollRect : MonoBehaviour {
	private void Awake() {
		UnityEngine.UI.ScrollRect sr = this.gameObject.AddComponent<UnityEngine.UI.ScrollRect> ();
		sr.horizontal = true;
		sr.vertical = false;
		sr.movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;
		RectTransform rt = this.transform.GetChild(0).GetComponent<RectTransform>();
		sr.content = rt;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
