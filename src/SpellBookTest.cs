/*
 * Opens the spell book once the GameAccount added here reports ready.
 */
using UnityEngine;

public class SpellBookTest : MonoBehaviour {

	void Start() {
		GameAccount.OnReady += () => {
			SpellBook.Show(false);
		};
		gameObject.AddComponent<GameAccount>();
	}
}
