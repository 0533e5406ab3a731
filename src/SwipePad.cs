/*
 * Turns a touch on this area into one attack. Pressing sets a flag. The next Update, if gameplay
 * input is allowed, starts an attack and clears the flag. The Update after that stops the attack,
 * so holding the finger down still gives only one attack.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SwipePad : Selectable, IPointerDownHandler, IPointerUpHandler {
	
	private vp_FPPlayerEventHandler eventHandler;
	private bool attack;
	
	protected override void Awake() {
		// Uses the first player event handler found in the scene.
		eventHandler = FindObjectOfType<vp_FPPlayerEventHandler>();
	}
	
	public override void OnPointerDown(PointerEventData eventData) {
		base.OnPointerDown(eventData);
		attack = true;
	}
	
	public override void OnPointerUp(PointerEventData eventData) {
		base.OnPointerUp(eventData);
		attack = false;
	}
	
	void Update() {
		if (Application.isPlaying) {
			// While input is blocked the flag is left as it is, so a press made then attacks once
			// input is allowed again.
			if (!eventHandler.AllowGameplayInput.Get())
				return;
			
			if (attack) {
				eventHandler.Attack.TryStart(true);
				
				// Only attack once
				attack = false;
			} else {
				eventHandler.Attack.TryStop(true);
			}
		}
	}
}
