using UnityEngine;

public class SpellBookTest : MonoBehaviour {
	static System.Action lv;

	void Start() {
		GameAccount.OnReady += () => {
			SpellBook.Show(false);
		};
		gameObject.AddComponent<GameAccount>();
	}
}
