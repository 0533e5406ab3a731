// The main scene's windows: menus, cabin and game HUDs, results, dialogs and tutorials.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the main scene's UI: each window is made through Make under its tag, and named children
/// are added under a container Transform and wired to the window's fields and handlers. Build first
/// gives the UISounds sources their clips from Rig, which the test scene builds just before. It
/// then makes the menus, the two HUDs, the results window, the dialogs and the tutorial overlays in
/// that order. Menus bind their buttons by reflection to On-prefixed methods and same-named fields.
/// The other windows, apart from the tutorials, go through window&lt;T&gt;, which also marks them
/// closable.
/// </summary>
public static class Windows
{
	public static void Build()
	{
		// the sounds of their buttons (a clip each) and the rate dialog
		foreach (AudioSource source in Make.Filled<UISounds>("UISounds").GetComponentsInChildren<AudioSource>())
		{
			// The clip is looked up by the source's own GameObject name, so Rig has to be built
			// first, as the test scene does.
			source.clip = Rig.Clip(source.name);
		}
		Make.Add<RateMe>("RateMe");
		// Menus come first, so the tagged CreditsMenu exists when the test scene later hands it to
		// TestMenu.
		menus();
		cabinHUD();
		gameHUD();
		results();
		dialogs();
		// Tutorials must stay after cabinHUD. They find the CabinHUD window by tag and move its
		// Nailgun button, and the tag lookup gives null if that window does not exist yet.
		tutorials();
	}

	// the five menus, each with the buttons it shows
	static void menus()
	{
		menu("StartMenu", MenuType.Start, "PlayButton", "SettingsButton", "CreditsButton", "AchievementsButton", "FacebookButton", "ResetButton").gameObject.AddComponent<AudioSource>();
		controls(menu("SetupMenu", MenuType.Setup, "NextButton"));
		// controls returns the menu it was given, so both calls can wrap menu(...) directly and
		// keep the result.
		Menu settings = controls(menu("SettingsMenu", MenuType.Settings, "BackButton", "AudioButton", "MusicButton", "HelpButton", "CreditsButton", "FacebookButton", "ResetButton"));
		// The settings menu's extra controls go into the same first child that menu() put its
		// buttons in.
		Transform w = settings.transform.GetChild(0);
		settings.UserId = Make.Text("UserId", w);
		var selector = Make.Add<LanguageSelector>("LanguageSelector", w);
		Make.Button("LanguageSelector", w, selector.SelectLanguage);
		var group = Make.Add<ToggleGroup>("Languages", w);
		// The menu and the selector share one Languages object, which starts hidden.
		settings.Languages = selector.Languages = group.gameObject;
		group.gameObject.SetActive(false);
		// Each language gets one LanguageToggle and one Toggle, both named after it. Putting every
		// Toggle in the one ToggleGroup lets at most one language be on at a time. ToArray runs
		// the Select once here, so each toggle is made exactly once.
		selector.LanguageToggles = new[] { "English", "French", "Spanish", "German", "Italian" }.Select(language =>
		{
			var toggle = Make.Add<LanguageToggle>(language, group.transform);
			toggle.Language = language;
			Toggle t = Make.Toggle(language, group.transform, toggle.ValueChanged);
			t.group = group;
			return t;
		}).ToArray();
		menu("PausedMenu", MenuType.Paused, "ContinueButton", "RestartButton", "MainMenuButton", "AudioButton", "MusicButton");
		menu("CreditsMenu", MenuType.Credits, "BackButton");
	}

	/// <summary>
	/// Each button name binds by reflection to the Menu method "On" + name; for example, PlayButton
	/// binds to OnPlayButton. CreateDelegate throws if Menu has no such method, so a new button
	/// name needs its handler first. A public Menu field of the same name, if there is one, gets
	/// the button's GameObject.
	/// </summary>
	static Menu menu(string tag, MenuType type, params string[] buttons)
	{
		var menu = Make.Window<Menu>(tag, null, true);
		Transform w = menu.transform.GetChild(0);
		menu.Type = type;
		menu.CanClose = true;
		foreach (string name in buttons)
		{
			Button button = Make.Button(name, w, (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), menu, "On" + name));
			button.gameObject.AddComponent<Image>();
			var field = typeof(Menu).GetField(name);
			if (field != null)
			{
				field.SetValue(menu, button.gameObject);
			}
		}
		return menu;
	}

	// the control choice (tilt or touch pad) and the Everyplay controls of the setup and settings menus
	static Menu controls(Menu menu)
	{
		// The toggles and Everyplay controls go under the menu's first child, beside the buttons
		// that menu() made.
		Transform w = menu.transform.GetChild(0);
		var group = Make.Add<ToggleGroup>("ControlSettings", w);
		menu.ControlSettings = group.gameObject;
		menu.TiltControlSelector = Make.Toggle("TiltControlSelector", group.transform, menu.OnTiltControlValueChanged);
		menu.TouchControlSelector = Make.Toggle("TouchControlSelector", group.transform, menu.OnTouchPadValueChanged);
		// Both toggles share one group, so at most one of tilt and touch is on at a time; each
		// toggle also gets an Animator.
		foreach (Toggle toggle in new[] { menu.TiltControlSelector, menu.TouchControlSelector })
		{
			toggle.group = group;
			toggle.gameObject.AddComponent<Animator>();
		}
		menu.EveryplayToggle = Make.Toggle("EveryplayToggle", w, menu.OnEveryplayEnabledChanged);
		menu.FacecamDropdown = Make.Add<Dropdown>("FacecamDropdown", w);
		menu.FacecamDropdown.onValueChanged.AddListener(menu.OnFacecamModeChanged);
		return menu;
	}

	// the cabin's HUD: its buttons, the cabin's clickables (answered by the Running mode's Cabin) and the witch totem
	static void cabinHUD()
	{
		window<CabinHUD>("CabinHUD", (hud, w) =>
		{
			hud.SettingButton = Make.Go("Settings", w);
			hud.SpellBookButtonOpen = Make.Add<AudioSource>("SpellBookOpen", w).gameObject;
			hud.SpellBookButtonClosed = Make.Go("SpellBookClosed", w);
			hud.FacebookRewardButton = Make.Add<Image>("FacebookRewardButton", w);
			Make.Button("FacebookRewardButton", w, hud.OnFacebook);
			hud.FacebookRewardText = Make.Text("FacebookRewardText", hud.FacebookRewardButton.transform);
			hud.WitchTotem = Make.Add<Animator>("WitchTotem", w);
			string[] charms = { "FBomb", "RabbitsFoot", "DeaditeOff" };
			// Eight buttons are made: the three charm names go under the witch totem and the rest
			// under the HUD's container. Each lambda reads hud.Cabin only when clicked, so Cabin
			// must be set by then. Each click passes the button's name; for example, StoreSign
			// calls Cabin.Clicked("StoreSign").
			hud.Buttons = new[] { "DoorTrigger", "SpellBookClosed", "SpellBookOpen", "StoreSign", "Nailgun", "FBomb", "RabbitsFoot", "DeaditeOff" }
				.Select(name => Make.Button(name, charms.Contains(name) ? hud.WitchTotem.transform : w, () => hud.Cabin.Clicked(name))).ToArray();
		});
	}

	// the running and witch HUD: labels, health, weapon, spell, charms, pads; the input manager and the countdown beside it
	static void gameHUD()
	{
		window<GameHUD>("GameHUD", (hud, w) =>
		{
			var progress = Make.Add<ProgressIndicator>("Progress", w);
			// Two indicator sprites are set, and five images named Target are added under the
			// indicator.
			progress.Indicators = new[] { Make.Sprite("Remaining"), Make.Sprite("Destroyed") };
			images(progress.transform, "Target", "Target", "Target", "Target", "Target");
			var distance = Make.Add<Text>("Distance", w).gameObject.AddComponent<DistanceLabel>();
			// The record label sits under the distance label and is stored as its GameObject.
			distance.RecordLabel = Make.Add<Text>("RecordLabel", distance.transform).gameObject.AddComponent<DistanceRecordLabel>().gameObject;
			var crosshair = Make.Add<Image>("CrossHair", w).gameObject.AddComponent<Crosshair>();
			crosshair.Colour = Color.white;
			crosshair.EnemyColour = Color.red;
			var targethair = Make.Add<Image>("TargetHair", w).gameObject.AddComponent<Targethair>();
			targethair.TargetColour = Color.green;
			targethair.OffTargetColour = Color.cyan;
			targethair.HiddenTargetColour = Color.gray;
			targethair.NoTargetColour = Color.clear;
			var spell = Make.Add<Spell>("Spellbook", w);
			spell.PauseButton = Make.Go("PauseButton", w);
			images(spell.transform, "Pieces0", "Pieces1", "Pieces2", "Pieces3", "Pieces4", "Pieces5");
			Make.Text("SpellCounter", spell.transform);
			Transform charms = Make.Go("LuckyCharms", w).transform;
			// Each id in GameData.LuckyCharms gets one LuckyCharmButtons, which holds a same-named
			// Button that calls its OnClick and a Badge text. The tutorials build one child per id
			// from the same list.
			foreach (string id in GameData.LuckyCharms)
			{
				var charm = Make.Add<LuckyCharmButtons>(id, charms);
				charm.Id = id;
				Make.Add<Button>(id, charm.transform).onClick.AddListener(charm.OnClick);
				charm.Badge = Make.Text("Badge", charm.transform);
			}
			Make.Add<Text>("CollectedBlood", w).gameObject.AddComponent<BlooddropLabel>();
			Make.Add<Text>("Kills", w).gameObject.AddComponent<KillsLabel>();
			Make.Add<Text>("MissionTimer", w).gameObject.AddComponent<TimeLabel>();
			var health = Make.Filled<HealthBar>("HealthBar", w);
			// HealthBar comes filled by Make, and eight Unit images and eight Divider images are
			// added under its HealthUnits and Dividers transforms.
			images(health.HealthUnits, "Unit", "Unit", "Unit", "Unit", "Unit", "Unit", "Unit", "Unit");
			images(health.Dividers, "Divider", "Divider", "Divider", "Divider", "Divider", "Divider", "Divider", "Divider");
			health.Healthy = Color.green;
			health.Bad = Color.red;
			health.Empty = Color.gray;
			var weapon = Make.Add<WeaponIndicator>("WeaponIndicator", w);
			// One image is made per HeroWeapon name, in the order Enum.GetNames gives, so a weapon
			// added to the enum gets its image here too.
			images(Make.Go("Weapons", weapon.transform).transform, Enum.GetNames(typeof(HeroWeapon)));
			// The ammo images go two levels down, under Ammo and then Images.
			images(Make.Go("Images", Make.Go("Ammo", weapon.transform).transform).transform, "Nails", "Bullets", "Shells");
			weapon.AmmoLabel = Make.Text("AmmoLabel", weapon.transform);
			Make.Add<Text>("HintLabel", w).gameObject.AddComponent<HintLabel>();
			Make.Filled<FacebookDeadite>("FacebookDeadite", w);
			Make.Add<SwipePad>("SwipePad", w);
			// The input manager and the countdown hang on the HUD's own transform rather than on
			// the container w, while the touch pad stays in w.
			var input = Make.Add<UFPSInputManager>("UFPSInputManager", hud.transform);
			input.gameObject.AddComponent<UFPSTiltInput>();
			input.TouchPad = Make.Add<TouchPad>("TouchPad", w);
			var countdown = Make.Add<Countdown>("Countdown", hud.transform);
			countdown.gameObject.AddComponent<TextMesh>();
			countdown.gameObject.AddComponent<MeshRenderer>();
			// The curve is linear from (0,0) to (1,1), so within 0 to 1 it returns its input; for
			// example, 0.5 gives 0.5.
			countdown.Curve = AnimationCurve.Linear(0, 0, 1, 1);
			// The AudioCollection is a new runtime instance, so it holds only default values.
			countdown.Audio = ScriptableObject.CreateInstance<AudioCollection>();
		});
	}

	// the results of a run
	static void results()
	{
		window<ResultWindow>("ResultWindow", (result, w) =>
		{
			result.gameObject.AddComponent<AudioSource>();
			result.ContinueButton = Make.Add<Button>("CabinButton", w);
			result.DeathText = Make.Localized("DeathText", w);
		});
	}

	// the dialogs the game opens by tag
	static void dialogs()
	{
		window<ReviveDialog>("ReviveDialog", (dialog, w) =>
		{
			dialog.CanDismiss = true;
			dialog.ItemId = "TR_REVIVE";
			// The revive dialog shows a transient item and the sample dialog a weapon, each taken
			// from Shop's prefab for that item type.
			dialog.ShopItemPrefab = Shop.ItemPrefab(ItemType.Transient).gameObject;
			Make.Go("Button2", w, false);
		});
		window<SampleDialog>("SampleDialog", (dialog, w) =>
		{
			dialog.CanDismiss = true;
			dialog.ShopItemPrefab = Shop.ItemPrefab(ItemType.Weapon).gameObject;
			dialog.Button1 = Make.Add<Button>("Sample", w);
			Make.Go("Button2", w, false);
		});
		window<RewardDialog>("RewardDialog", (dialog, w) =>
		{
			dialog.gameObject.AddComponent<AudioSource>();
			dialog.Slogan = Make.Localized("Slogan", w);
			dialog.MessageText = Make.Localized("MessageText", w, null, dialog.OnLocalizeMessage);
			dialog.ButtonText = Make.Localized("ButtonText", Make.Go("Button", w).transform);
			Shop.Cards(dialog);
		});
		window<SpecialOfferDialog>("SpecialOfferDialog", (dialog, w) =>
		{
			dialog.PriceText = Make.Localized("PriceText", w, null, dialog.OnLocalisePriceText);
			dialog.WeaponText = Make.Localized("WeaponText", w);
			dialog.MessageText = Make.Localized("MessageText", w);
		});
		window<LikeDialog>("LikeDialog", (dialog, w) => dialog.LikeButton = Make.Add<Button>("Click", w));
		window<FacebookDialog>("FacebookDialog", (dialog, w) =>
		{
			dialog.Title = Make.Localized("Title", w);
			// The unlock message, benefits and description get fixed Facebook localization keys,
			// and the unlock message also goes through the dialog's OnLocaliseMission callback.
			dialog.UnlockMessage = Make.Localized("UnlockMessage", w, "Facebook/POPUP_UNLOCK", dialog.OnLocaliseMission);
			dialog.FacebookButtonText = Make.Localized("FacebookButtonText", Make.Go("FacebookButton", w).transform);
			dialog.Benefits = Make.Localized("Benefits", w, "Facebook/POPUP_BENEFITS").gameObject;
			dialog.Description = Make.Localized("Description", w, "Facebook/POPUP_DESCRIPTION").gameObject;
			dialog.RewardIcon = Make.Add<Image>("RewardIcon", w);
			dialog.RewardText = Make.Text("RewardText", dialog.RewardIcon.transform);
		});
		window<InfoDialog>("InfoDialog", (dialog, w) =>
		{
			dialog.CanDismiss = true;
			(dialog.DismissWindow, dialog.ButtonOk, dialog.ButtonCancel) = okCancel(w);
			// Unlike the message dialog's localized texts, the info dialog's buttons get plain
			// Text with fixed OK and Cancel.
			dialog.ButtonOkText = Make.Text("ButtonOkText", dialog.ButtonOk.transform, "OK");
			dialog.ButtonCancelText = Make.Text("ButtonCancelText", dialog.ButtonCancel.transform, "Cancel");
		});
		window<MessageDialog>("MessageDialog", (dialog, w) =>
		{
			dialog.CanDismiss = true;
			(dialog.DismissWindow, dialog.ButtonOk, dialog.ButtonCancel) = okCancel(w);
			dialog.TitleText = Make.Localized("TitleText", w);
			dialog.ButtonOkText = Make.Localized("ButtonOkText", dialog.ButtonOk.transform);
			dialog.ButtonCancelText = Make.Localized("ButtonCancelText", dialog.ButtonCancel.transform);
		});
	}

	// the dismiss area and the Ok and Cancel buttons of the info and message dialogs
	static (GameObject, GameObject, GameObject) okCancel(Transform w)
	{
		// The three objects are made in this order under the same container, and the dialogs
		// deconstruct them into DismissWindow, ButtonOk and ButtonCancel in that same order.
		return (Make.Go("Dismiss", w), Make.Go("Ok", w), Make.Go("Cancel", w));
	}

	// the tutorial overlays: a canvas tagged Tutorials whose Window holds the twelve stages in order
	static void tutorials()
	{
		// This window is made by Make.Window directly instead of window<T>, so CanClose is not set
		// on it, and it is given a CanvasScaler.
		var overlays = Make.Window<Tutorials>("Tutorials", null, true);
		overlays.gameObject.AddComponent<CanvasScaler>();
		Transform w = overlays.transform.GetChild(0);
		foreach (string name in new[] { "RunTutorial", "SpellBookTutorial", "NailgunTutorial1", "NailgunTutorial2", "NailgunTutorial3", "NailgunTutorial4", "BoostTutorial1", "BoostTutorial2", "BoostTutorial3", "BoostTutorial4", "SpellPieceTutorial", "WitchTutorial" })
		{
			Make.Go(name, w, false);
		}
		// the cabin HUD's nailgun is there while the fourth nailgun tutorial points to it, once the player has the nailgun
		Make.Find(GameObject.FindGameObjectWithTag("CabinHUD").transform, "Nailgun").transform.SetParent(Make.Find(w, "NailgunTutorial4").transform, false);
		// BoostTutorial1 gets a BoostCabinTutorial with one child per lucky charm id, the same ids
		// the game HUD's charm buttons use.
		Transform cabin = Make.Find(w, "BoostTutorial1").AddComponent<BoostCabinTutorial>().transform;
		foreach (string id in GameData.LuckyCharms)
		{
			Make.Go(id, cabin, false);
		}
		// BoostTutorial2 gets a BoostShopTutorial with three hands, Hand0 to Hand2.
		Transform shop = Make.Find(w, "BoostTutorial2").AddComponent<BoostShopTutorial>().transform;
		foreach (string hand in new[] { "Hand0", "Hand1", "Hand2" })
		{
			Make.Go(hand, shop, false);
		}
	}

	/// <summary>
	/// CanClose is set to true after Make.Window returns, for every window built this way.
	/// </summary>
	static T window<T>(string tag, Action<T, Transform> setup) where T : WindowBase
	{
		T window = Make.Window(tag, setup);
		window.CanClose = true;
		return window;
	}

	/// <summary>
	/// Each name goes to Make.Add on its own, so a repeated name such as Target gives one Image per
	/// repetition, in the given order.
	/// </summary>
	static void images(Transform parent, params string[] names)
	{
		foreach (string name in names)
		{
			Make.Add<Image>(name, parent);
		}
	}
}
