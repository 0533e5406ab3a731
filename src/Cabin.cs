/*
 * Turns named children of the cabin into clickable buttons and acts on their clicks, which are
 * ignored unless the CabinHUD window is on top. The door starts the game, and the other names open
 * the shop, the spell book, the nailgun or lucky-charm screens. Buttons can be switched off by
 * name, and CheckWeapon shows the model of the sampled or equipped weapon.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
public class Cabin : UFPSBehaviour
{
	static readonly string[] clickables = { "DoorTrigger", "SpellBookClosed", "SpellBookOpen", "StoreSign", "Nailgun", "FBomb", "RabbitsFoot", "DeaditeOff" };

	// Weapons[i] shows weapon index i+1
	public GameObject[] Weapons = new GameObject[0];

	public bool DoorClicked { get; private set; }

	private CabinButton[] buttons;

	void Awake()
	{
		// Inactive children are included, so hidden objects still get a button, and an existing
		// CabinButton is not doubled.
		foreach (Transform t in GetComponentsInChildren<Transform>(true))
		{
			if (clickables.Contains(t.name) && !t.GetComponent<CabinButton>())
				t.gameObject.AddComponent<CabinButton>();
		}
		buttons = GetComponentsInChildren<CabinButton>(true);
	}

	public void EnableAllButtons()
	{
		foreach (CabinButton button in buttons)
			button.enabled = true;
	}

	public void DisableAllButtonsBut(params string[] names)
	{
		foreach (CabinButton button in buttons)
			button.enabled = names.Contains(button.name);
	}

	public void StartSound()
	{
		GetComponent<AudioSource>().Play();
	}

	public void StopSound()
	{
		GetComponent<AudioSource>().Stop();
	}

	public void CheckWeapon()
	{
		// Weapon ids are 1-based: id 3 shows Weapons[2], and an id of 0 or one past the array
		// hides every model. A sampled weapon takes precedence over the equipped one.
		int weapon = GameData.SampledWeapon != null ? GameData.WeaponIdFromString(GameData.SampledWeapon.Id) : eventHandler.CurrentWeaponIndex.Get();
		for (int i = 0; i < Weapons.Length; ++i)
			Weapons[i].SetActive(i == weapon - 1);
	}

	protected virtual void OnStop_Countdown()
	{
		DoorClicked = false;
	}

	public void Clicked(string name)
	{
		CabinHUD hud = WindowBase.GetWindow("CabinHUD") as CabinHUD;
		if (!hud || !hud.IsTopLevelWindow())
			return;

		switch (name)
		{
			case "DoorTrigger":
				DoorClicked = true;
				Tutorials.Hide();
				StopSound();
				GameLoop.ExecuteCommand(GameCommand.StartGame);
				break;
			case "StoreSign":
				hud.OnShop();
				break;
			case "SpellBookClosed":
			case "SpellBookOpen":
				hud.OnSpellBook();
				break;
			case "Nailgun":
				Tutorials.NailgunTutorial4Done();
				Tutorials.Hide();
				StopSound();
				// The cabin sound stays off while the nailgun screen is up; StartSound is handed
				// to that screen as its callback.
				ShopWindow.ShowNailgun(StartSound);
				break;
			case "FBomb":
				Tutorials.BoostTutorial4Done();
				hud.OnWitchTotemLuckyCharmClick("LC_F-BOMB");
				break;
			case "RabbitsFoot":
				Tutorials.BoostTutorial4Done();
				hud.OnWitchTotemLuckyCharmClick("LC_RABBITS_FOOT");
				break;
			case "DeaditeOff":
				Tutorials.BoostTutorial4Done();
				hud.OnWitchTotemLuckyCharmClick("LC_DEADITE_OFF");
				break;
		}
	}
}

public class CabinButton : MonoBehaviour, IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
	{
		// Disabling the button is what blocks its click, and the GameObject's name picks the case
		// in Cabin.Clicked.
		if (enabled)
			GetComponentInParent<Cabin>().Clicked(name);
	}
}
