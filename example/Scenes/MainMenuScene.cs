/*
 * Builds the main menu scene in code. Managers.Build supplies the scene loader, and its tutorial
 * level goes to Host.Campaign, which returns the level list the map buttons are made from. Five
 * screen objects are made from Menu.Screen values 0 to 4, and later lookups index them by those
 * values, so each button lands under the screen it belongs to. The skills shop, the alert window
 * with the hint, and the shop tutorial come last. The tutorial's steps name objects by path,
 * "OpenShop" and "2Powers", which Build has already made by then.
 */
using UnityEngine;

/// <summary>
/// The main menu "MainMenu": the menu with its screens, each but the main one with a Back, the
/// cash, the level map with a button for each level (Host.Campaign), the Survival button, the
/// skills shop, the alerts, the resource shop and the menu hint with its tutorial.
/// </summary>
public static class MainMenuScene {
	public static void Build() {
		var tutorial = Managers.Build().tutorialLevel;
		Ui.Camera("Main Camera", null).tag = "MainCamera";
		var menu = Host.Add<Menu>("Menu", null);
		var t = menu.transform;
		// Screen i is named after (Menu.Screen)i, and every later lookup casts a Menu.Screen to
		// int, so the enum's order decides which object each screen gets.
		menu.screens = new GameObject[5];
		for (var i = 0; i < 5; i++)
			menu.screens[i] = Host.Obj(((Menu.Screen)i).ToString(), t);
		menu.levels = Host.Campaign(tutorial);
		menu.levelLabel = Ui.Label("LevelName", menu.screens[(int)Menu.Screen.Map].transform);
		Button.Make("Start", menu.screens[(int)Menu.Screen.Map].transform, menu.OnStartClick);
		// A button for each level, "Level05" or "ScoutingI", with its new mark.
		menu.newMarks = new GameObject[menu.levels.Length];
		for (var i = 0; i < menu.levels.Length; i++) {
			// A C# for loop shares one i across all iterations, so each click lambda must capture
			// its own copy. Capturing i directly would make every button call
			// OnLevelClick(menu.levels.Length).
			var index = i;
			// The prefix comes from the level's runtime type: a MovementLevel gets "Scouting", and
			// any other level gets "Level".
			var name = (menu.levels[i] is MovementLevel ? "Scouting" : "Level") + menu.levels[i].ShortName;
			// The "New" sprite is a child of its level's button, and newMarks[i] holds it, so
			// marks and levels line up by index.
			var mark = Ui.Sprite("New", Button.Make(name, menu.screens[(int)Menu.Screen.Map].transform, () => menu.OnLevelClick(index)).transform);
			mark.spriteName = "new";
			menu.newMarks[i] = mark.gameObject;
		}
		menu.gold = Ui.Count("Gold", t);
		menu.crystal = Ui.Count("Crystal", t);
		menu.questsLabel = Ui.Label("Quests", menu.screens[(int)Menu.Screen.Quests].transform);
		Button.Make("Claim", menu.screens[(int)Menu.Screen.Quests].transform, menu.OnClaimClick);
		Open("OpenQuests", t, Menu.Screen.Quests);
		Ui.Label("Beta", t, "Beta").gameObject.AddComponent<UIBetaDisabler>();
		Button.Make("Resources", t, menu.OnResourcesClick);
		Button.Make("SoundButton", t, menu.OnSoundClick);
		Button.Make("MusicButton", t, menu.OnMusicClick);
		Button.Make("Play", menu.screens[(int)Menu.Screen.Main].transform, menu.OnPlayClick);
		// Survival calls the scene loader directly instead of a Menu handler.
		Button.Make("Survival", menu.screens[(int)Menu.Screen.Main].transform, () => UISceneManager.LoadSurvival());
		Open("OpenShop", menu.screens[(int)Menu.Screen.Main].transform, Menu.Screen.Shop);
		// Starting at 1 gives screens 1 to 4 each a Back that opens Main, while screen 0 gets
		// none.
		for (var i = 1; i < 5; i++)
			Open("Back", menu.screens[i].transform, Menu.Screen.Main);
		Shop(menu.screens[(int)Menu.Screen.Shop].transform);
		// With a null parent, the alert, popup and resource shop go to the scene root. The
		// AlertManager that Alert returns is given the hint built below.
		GameScene.Alert(null).hint = Hint();
		menu.tutorials = new[] { ShopTutorial() };
	}

	/// <summary>
	/// The 100 by 40 BoxCollider2D matches the one each shop toggle gets.
	/// </summary>
	static void Open(string name, Transform parent, Menu.Screen screen) {
		var open = Host.Add<UIOpenScreen>(name, parent);
		open.screen = screen;
		open.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 40);
	}

	/// <summary>
	/// The skills shop: three toggles pick the list of seven slots, the details of the selected
	/// skill below, the equipped weapon and the three power slots.
	/// </summary>
	static void Shop(Transform parent) {
		var list = Host.Add<UISkillList>("Skills", parent);
		list.skillDetails = Details(parent);
		list.skillPrefab = SkillIcon();
		list.skillSlots = new GameObject[7];
		for (var i = 0; i < 7; i++)
			list.skillSlots[i] = Host.Obj("Slot" + i, list.transform, i * 100 - 300, 100);
		foreach (var name in new[] { "1Weapons", "2Powers", "3Skills" }) {
			var toggle = Host.Add<UIToggle>(name, list.transform);
			toggle.group = 1;
			// All three toggles share NGUI group 1, so only one is on at a time. Only "1Weapons"
			// starts on, and every change calls list.OnToggle.
			toggle.startsActive = name == "1Weapons";
			toggle.onChange.Add(list.OnToggle);
			toggle.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 40);
		}
		var weapon = Host.Add<UIWeaponPlace>("WeaponPlace", parent);
		weapon.weaponIcon = Ui.Sprite("WeaponIcon", weapon.transform);
		for (var i = 0; i < 3; i++) {
			var place = Host.Add<UIPowerPlace>("PowerPlace" + i, parent);
			place.index = i;
			place.backIcon = Ui.Sprite("PowerBack" + i, place.transform);
			place.powerIcon = Ui.Sprite("PowerIcon" + i, place.transform);
			place.premium = Host.Obj("Premium", place.transform);
		}
	}

	static GameObject SkillIcon() {
		// This icon becomes the list's skillPrefab; it is not placed in the scene. Its highlight
		// child starts inactive.
		var icon = Prefabs.Prefab<UISkillIcon>("SkillIcon");
		var t = icon.transform;
		icon.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(90, 90);
		icon.icon = Ui.Sprite("Icon", t);
		icon.lockIcon = Ui.Sprite("Lock", t);
		icon.newIcon = Ui.Sprite("New", t);
		icon.newIcon.spriteName = "new";
		var highlight = Ui.Sprite("Highlight", t);
		highlight.spriteName = "highlight";
		icon.highlight = Ui.Off(highlight.gameObject);
		return icon.gameObject;
	}

	static UISkillSetter Details(Transform parent) {
		var d = Host.Add<UISkillSetter>("Details", parent);
		var t = d.transform;
		d.icon = Ui.Sprite("SkillIcon", t);
		d.caption = Ui.Label("SkillName", t);
		d.description = Ui.Label("Description", t);
		d.lockIcon = Host.Obj("LockIcon", t);
		d.unlock = Host.Obj("Unlock", t);
		d.unlockLabel = Ui.Label("UnlockText", d.unlock.transform);
		d.levelBlock = Host.Obj("LevelBlock", t);
		d.levelLabel = Ui.Label("Level", d.levelBlock.transform);
		d.levelBar = Host.Add<UISlider>("LevelBar", d.levelBlock.transform);
		d.actionButton = Button.Make("BuySkill", t, d.OnBuyClick).gameObject;
		d.cost = Ui.Label("Cost", d.actionButton.transform);
		d.useToggle = Host.Add<UIToggle>("Use", t);
		// The use toggle also carries a Button, so a click on it reaches d.OnUseClick.
		d.useToggle.gameObject.AddComponent<Button>().onClick = d.OnUseClick;
		d.features = new UIFeatureSetter[2];
		d.featureBack = new UISprite[2];
		for (var i = 0; i < 2; i++) {
			d.featureBack[i] = Ui.Sprite("FeatureBack" + i, t);
			d.features[i] = Feature("Feature" + i, d.featureBack[i].transform);
		}
		var w = d.weaponSetter = Host.Add<UIWeaponSetter>("WeaponDetails", t);
		w.description = Ui.Label("WeaponText", w.transform);
		w.paramBars = new UIProgressBar[3];
		w.paramMaxBars = new UIProgressBar[3];
		var bars = new[] { "Damage", "Speed", "Knockback" };
		for (var i = 0; i < 3; i++) {
			// For each parameter, its max bar and its value bar sit at the same index in
			// paramMaxBars and paramBars. For example, index 2 holds "KnockbackMax" and
			// "Knockback".
			w.paramMaxBars[i] = Host.Add<UIProgressBar>(bars[i] + "Max", w.transform);
			w.paramBars[i] = Host.Add<UIProgressBar>(bars[i], w.transform);
		}
		w.abilityLabel = Ui.Label("Ability", w.transform);
		w.abilityIcon = Ui.Sprite("AbilityIcon", w.transform);
		return d;
	}

	static UIFeatureSetter Feature(string name, Transform parent) {
		var f = Host.Add<UIFeatureSetter>(name, parent);
		var t = f.transform;
		f.icon = Ui.Sprite("FeatureIcon", t);
		f.details = Ui.Label("FeatureText", t);
		f.levelLabel = Ui.Label("FeatureLevel", t);
		f.levelBar = Host.Add<UIProgressBar>("FeatureBar", t);
		// The upgrade button's cost label is made as the button's child.
		f.upgradeButton = Button.Make("Upgrade", t, f.OnBuyClick).gameObject;
		f.cost = Ui.Label("FeatureCost", f.upgradeButton.transform);
		return f;
	}

	/// <summary>
	/// The menu hint: a talker's phrase, a fade, an arrow, and the release that takes the tap on
	/// the highlighted object.
	/// </summary>
	static UIHint Hint() {
		var hint = Host.Add<UIHint>("Hint", null);
		var t = hint.transform;
		var fade = Ui.Sprite("HintFade", t);
		fade.spriteName = "fade";
		hint.fade = fade.gameObject;
		hint.attachPoint = Host.Obj("AttachPoint", t).transform;
		hint.release = Host.Add<UITutorialRelease>("Release", t);
		// The release's forward collider starts disabled.
		hint.release.forwardCollider = hint.release.gameObject.AddComponent<BoxCollider2D>();
		hint.release.forwardCollider.enabled = false;
		hint.talker = Host.Obj("Talker", t);
		hint.talkerIcon = Ui.Sprite("TalkerIcon", hint.talker.transform);
		hint.talkerPhrase = Ui.Label("Phrase", hint.talker.transform);
		hint.arrow = Ui.Sprite("Arrow", t).gameObject;
		hint.arrow.GetComponent<UISprite>().spriteName = "arrow";
		hint.arrowTip = Ui.Label("ArrowTip", hint.arrow.transform);
		return hint;
	}

	/// <summary>
	/// The shop tutorial: to the shop, to the powers, then a last word closed by a tap on the hint.
	/// </summary>
	static TutorialBlock ShopTutorial() {
		// The block is made at runtime with CreateInstance, not loaded as an asset. Its first two
		// steps find "OpenShop" and "2Powers", both made in Build. The third step sets no
		// objectPath.
		var block = ScriptableObject.CreateInstance<TutorialBlock>();
		block.stage = MenuTutorial.Shop;
		block.steps.Add(new TutorialStep { objectPath = "OpenShop", showFade = true, talker = Talker.Professor,
			talkerPhrase = "Gold and crystals buy new weapons and powers in the shop.", arrowTip = "Shop" });
		block.steps.Add(new TutorialStep { objectPath = "2Powers", delay = 0.5f, showFade = true, talker = Talker.Professor,
			talkerPhrase = "Powers cost mana and hit many foes at once.", arrowTip = "Powers", arrowPosition = TutorialArrowPosition.Right });
		block.steps.Add(new TutorialStep { talker = Talker.Professor, talkerPhrase = "Upgrade them to make them stronger." });
		return block;
	}
}
