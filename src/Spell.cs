/*
 * Shows spell progress as one image per piece count, plus an "n/5" counter, polled every frame
 * from the event handler. When the count reaches the required number, the pause button is hidden
 * and the player is made invincible. A coroutine then slows time, fades the screen to black and
 * switches level.
 */
using System.Collections;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class Spell : UFPSBehaviour
{
	public AudioCollection SpellCompleteAudio;
	public GameObject PauseButton;

	private GameObject[] states;
	private Text counter;

	/// <summary>
	/// -1 forces the first updateState to draw.
	/// </summary>
	private int numSpellPieces = -1;


	void Awake()
	{
		// Every Image in this object's hierarchy, inactive ones included, in order. Index n is
		// shown when n pieces are collected, so there must be more images than the highest piece
		// count.
		states = base.GetComponentsInChildren<Image>(true).Select(image => image.gameObject).ToArray();
		counter = base.GetComponentInChildren<Text>();
		updateState();
	}

	override public void OnEnable()
	{
		base.OnEnable();

		if (eventHandler)
		{
			updateState();
		}
	}

	void Update()
	{
		updateState();
	}

	void updateState()
	{
		int spellPieces = eventHandler.SpellPieces.Get();
		if (numSpellPieces != spellPieces)
		{
			numSpellPieces = spellPieces;

			foreach (GameObject state in states)
			{
				state.SetActive(false);
			}

			states[numSpellPieces].SetActive(true);
			counter.text = numSpellPieces.ToString() + "/5";

			// Invincibility and hiding pause keep the player from dying or pausing during the
			// slow-motion ending.
			if (numSpellPieces == GameSettings.SpellPiecesRequired)
			{
				PauseButton.gameObject.SetActive(false);
				GameManager.PlayerLocator.GetComponent<Player>().Invincible = true;
				StartCoroutine(fadeSlomo());
			}
		}
	}

	IEnumerator fadeSlomo()
	{
		if (SpellCompleteAudio != null)
		{
			SpellCompleteAudio.Play(Vector3.zero);
		}

		// Eases the time scale toward 0.1 each frame until it drops to 0.15 or below.
		while (vp_TimeUtility.TimeScale > 0.15)
		{
			vp_TimeUtility.FadeTimeScale(0.1f, 0.1f);
			yield return null;
		}

		Color transparent = new Color(0f, 0f, 0f, 0f);
		Color black = new Color(0f, 0f, 0f, 1f);

		// Fades from clear to black. When the fade finishes, the time scale is put back to normal
		// and only then is the level switch sent.
		ScreenFade.StartFade(transparent, black, 1f, 1f, () => 
		{
			vp_TimeUtility.TimeScale = 1f;
			GameLoop.ExecuteCommand(GameCommand.SwitchLevel);
		}, null, null, 0f);
	}

	protected virtual void OnStop_Dead()
	{
		updateState();
	}
}
