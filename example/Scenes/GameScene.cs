using System.Linq;
using SmoothMoves;
using UnityEngine;

/// <summary>
/// The campaign scene "Game": the world with the ship on the left, the level's manager and
/// spawn, the drops, and the game menu with its screens. Objects are made in the order their
/// Awake needs: GameMenu before the level manager, and the ship (woken last) after it, as the
/// manager hands the Base the level's power-ups.
/// </summary>
public static class GameScene {
	static readonly string[] bones = { "Armor_ShoulderLeft", "Armor_ShoulderRight", "Armor_Head", "Armor_LegLeft", "Armor_LegRight",
		"Armor_LittleLegLeft", "Armor_LittleLegRight", "Armor_WingLeft", "Armor_WingRight",
		"Crack_1", "Crack_2", "Crack_3", "Crack_4", "Crack_5" };

	public static void Build() {
		Build<LevelGameManager, LevelSpawn>().kamikadzeSpawnSound = Prefabs.Sound("kamikadze");
	}

	/// <summary>
	/// The scene around a manager and spawn of the given kinds: a campaign level's ("Game") or
	/// survival's ("Survival").
	/// </summary>
	public static S Build<M, S>() where M : BaseGameManager where S : BaseSpawn {
		Managers.Build();
		EnemyPrefabs.Paths();
		var world = Host.Add<WorldRoot>("WorldRoot", null);
		world.mainCamera = Ui.Camera("Main Camera", world.transform);
		world.mainCamera.tag = "MainCamera";
		world.effectsRoot = Host.Obj("Effects", world.transform).transform;

		var ship = Ship(world.transform);
		var menu = Menu(ship.GetComponentInChildren<PlayerFireSystem>(true));
		world.uiCamera = menu.GetComponentInChildren<Camera>();

		var manager = Host.Add<M>("GameManager", world.transform);
		var spawn = Host.Add<S>("Spawn", manager.transform);
		spawn.spawnPoint = Host.Obj("SpawnPoint", spawn.transform, WorldRoot.Right + 40).transform;
		manager.spawn = spawn;
		manager.fire = menu.fireSystem;
		manager.snow = Host.Obj("Snow", world.transform);
		manager.tutorialMainCameraEffect = world.mainCamera.gameObject.AddComponent<GrayscaleEffect>();
		manager.tutorialMainCameraEffect.enabled = false;
		if (manager is LevelGameManager level) {
			Tutorial(level, menu);
			level.baseWalkIn = Prefabs.Sound("base_walk_in");
		}
		Bonuses(world.transform, Prefabs.gold, Prefabs.crystal);
		ship.transform.parent.gameObject.SetActive(true);
		Host.Obj("PrepareManager", null).AddComponent<PrepareManager>();
		return spawn;
	}

	/// <summary>
	/// The drops: gold, crystals and elixir at their default rates.
	/// </summary>
	public static void Bonuses(Transform world, GameObject gold, GameObject crystal) {
		var bonus = Host.Add<BonusGenerator>("Bonuses", world);
		bonus.defaultRates = new[] {
			new DropRate(DropType.Coins, 0.5f) { prefab = gold },
			new DropRate(DropType.Crystals, 0.1f) { prefab = crystal },
			new DropRate(DropType.Elixir, 0.3f) { prefab = Prefabs.elixir }
		};
	}

	/// <summary>
	/// The ship fills the left BW units of the screen: its armour and crack bones, its gun and
	/// two towers that the towers skill turns on.
	/// </summary>
	static Base Ship(Transform world) {
		var root = Ui.Off(Host.Obj("Ship", world, WorldRoot.Left + WorldRoot.BW / 2));
		var ship = Host.Add<Base>("Base", root.transform);
		ship.gameObject.layer = 10;
		ship.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(WorldRoot.BW, WorldRoot.H);
		ship.gameObject.AddComponent<Rigidbody2D>();
		ship.boneAnimation = Host.Add<BoneAnimation>("Body", ship.transform);
		ship.boneAnimation.AddClip("idle", 2, true);
		ship.boneAnimation.AddClip("move", 2);
		// The powers' moves: bolt launches after its clip, shockwave's waves last its clip.
		ship.boneAnimation.AddClip("bolt", 0.5f);
		ship.boneAnimation.AddClip("shockwave", 1);
		foreach (var bone in bones)
			ship.boneAnimation.AddBone(bone);
		ship.damageEffect = Host.Add<ParticleSystem>("Smoke", ship.transform);
		ship.armorDestroyEffects = new ParticleSystem[10];
		for (var i = 0; i < 10; i++)
			ship.armorDestroyEffects[i] = Host.Add<ParticleSystem>("ArmorBreak" + i, ship.transform);
		ship.damagedBaseSound = Prefabs.Sound("base_damaged");
		Host.Add<PlayerFireSystem>("Gun", ship.transform).enabled = false;
		ship.towers = new[] { Tower("TowerUp", ship.transform, 150), Tower("TowerDown", ship.transform, -150) };
		return ship;
	}

	static AutoFireSystem Tower(string name, Transform ship, float y) {
		return Ui.Off(Host.Add<AutoFireSystem>(name, ship, 40, y));
	}

	public static GameMenu Menu(PlayerFireSystem fire) {
		var menu = Host.Add<GameMenu>("GameMenu", null);
		var t = menu.transform;
		var ui = Ui.Camera("UI Camera", t);
		menu.highlightCamera = Ui.Camera("HighlightCamera", t);
		menu.fireSystem = fire;
		menu.healthBar = Host.Add<UISlider>("HealthBar", t);
		menu.manaBar = Host.Add<UISlider>("ManaBar", Host.Obj("ManaBlock", t).transform);
		menu.movementHealthBar = Host.Add<UISlider>("MovementHealthBar", t);
		menu.levelProgress = Ui.Label("Wave", t);
		menu.waveProgress = Host.Add<UISlider>("WaveProgress", t);
		menu.bossIcon = Ui.Off(Ui.Sprite("BossIcon", menu.waveProgress.transform));
		menu.target = Ui.Off(Host.Obj("Target", t));
		menu.goldLabel = Ui.Count("Gold", t);
		menu.crystalLabel = Ui.Count("Crystal", t);
		menu.goldTween = Ui.Tween<TweenScale>(menu.goldLabel.gameObject);
		menu.crystalTween = Ui.Tween<TweenScale>(menu.crystalLabel.gameObject);
		menu.goldTween.from = menu.crystalTween.from = new Vector3(1.3f, 1.3f, 1);

		// The powers panel along the bottom fades while a drop or an enemy is under it.
		menu.powers = Host.Add<UISprite>("Powers", t, 0, -230).gameObject;
		menu.powers.tag = "UI_Powers";
		var box = menu.powers.AddComponent<BoxCollider2D>();
		box.size = new Vector2(400, 80);
		box.isTrigger = true;
		var dim = Ui.Tween<TweenAlpha>(menu.powers);
		dim.to = 0.3f;
		dim.duration = 0.5f;
		menu.powers.AddComponent<UIFade>().tweens = new[] { dim };
		for (var i = 0; i < 3; i++) {
			var button = Host.Add<UIPowerButton>("Power" + i, menu.powers.transform);
			button.slot = i;
			button.icon = Ui.Sprite("Icon", button.transform);
		}

		var info = Ui.Tween<TweenAlpha>(Ui.Sprite("InfoBlock", t).gameObject);
		info.to = 0;
		info.duration = 3;
		menu.infoBack = Ui.Sprite("InfoBack", info.transform);
		menu.infoLabel = Ui.Label("Info", info.transform);

		menu.overkill = Host.Add<UIOverKill>("Overkill", t);
		menu.overkill.sprite = menu.overkill.gameObject.AddComponent<UISprite>();
		var fade = Ui.Tween<TweenAlpha>(menu.overkill.gameObject);
		fade.to = 0;
		fade.duration = 3;
		var pop = Ui.Tween<TweenScale>(menu.overkill.gameObject);
		pop.from = new Vector3(2, 2, 1);
		menu.overkill.tweens = new UITweener[] { pop, fade };
		menu.overkill.voices = new[] { "GoodJob", "Brutal", "KillingSpree", "Unstopable", "MonsterKill", "Insane", "Rampage", "Godlike" }
			.Select(Prefabs.Sound).ToArray();

		menu.scanner = Ui.Off(Host.Add<UIScanner>("Scanner", t));
		menu.scanner.followTarget = menu.scanner.gameObject.AddComponent<UIFollowTarget>();
		menu.scanner.title = Ui.Label("Title", menu.scanner.transform);
		menu.scanner.description = Ui.Label("Description", menu.scanner.transform);
		// The highlight camera draws within the scanner's frame, put over the scanned enemy.
		var viewport = menu.highlightCamera.gameObject.AddComponent<UIViewport>();
		viewport.sourceCamera = ui;
		viewport.topLeft = Host.Obj("TopLeft", menu.scanner.transform, -100, 100).transform;
		viewport.bottomRight = Host.Obj("BottomRight", menu.scanner.transform, 100, -100).transform;
		viewport.fullSize = 270;

		menu.victory = Victory(t);
		menu.defeat = Defeat(t);
		menu.reviveBlock = Revive(t);
		Pause(t);
		Alert(t);

		var hud = Host.Add<HUDRoot>("HUD", t);
		hud.messagePrefab = Prefabs.message;
		hud.pointerPrefab = Prefabs.pointer;
		var effects = Host.Add<UIFullscreenEffects>("FullscreenEffects", t);
		effects.damageFlash = Flash("DamageFlash", effects.transform);
		effects.eggFlash = Flash("EggFlash", effects.transform);
		effects.splat = Flash("Splat", effects.transform);
		return menu;
	}

	/// <summary>
	/// The tutorial's tap, fireball and elixir blocks. A tap on the tap block or on the elixir's
	/// place is the action the game waits for; in the tutorial the powers panel shows only with
	/// the fireball block.
	/// </summary>
	static void Tutorial(LevelGameManager manager, GameMenu menu) {
		string[] hints = { "Tap and hold to fire", "Drag the fireball onto the creatures", "Tap the elixir" };
		manager.blocks = new BaseGameManager.TutorialBlock[3];
		for (var i = 0; i < 3; i++) {
			var section = Ui.Off(Host.Obj("Tutorial" + i, menu.transform));
			Ui.Label("Hint", section.transform, hints[i]);
			manager.blocks[i] = new BaseGameManager.TutorialBlock { section = section, delay = 1, showTime = 3 };
		}
		manager.blocks[0].section.AddComponent<Button>().onClick = manager.OnClickAction;
		manager.elixirTapPlace = Button.Make("ElixirTapPlace", manager.blocks[2].section.transform, manager.OnClickAction).gameObject;
		manager.powersBlock = menu.powers;
	}

	static UITweener Flash(string name, Transform parent) {
		var flash = Ui.Tween<TweenAlpha>(Ui.Sprite(name, parent).gameObject);
		flash.to = 0;
		return Ui.Off(flash);
	}

	static UIVictory Victory(Transform parent) {
		var victory = Ui.Off(Host.Add<UIVictory>("Victory", parent));
		var t = victory.transform;
		victory.starBlock = Host.Obj("Stars", t);
		victory.stars = new UISprite[3];
		for (var i = 0; i < 3; i++)
			victory.stars[i] = Ui.Sprite("Star" + i, victory.starBlock.transform);
		victory.killedLabel = Ui.Label("Killed", t);
		victory.elixirLabel = Ui.Label("Elixir", t);
		victory.collectedGold = Ui.Count("CollectedGold", t);
		victory.collectedCrystal = Ui.Count("CollectedCrystal", t);
		victory.bonusLabel = Ui.Label("Bonus", t);
		victory.starBonusLabel = Ui.Label("StarBonus", victory.starBlock.transform);
		victory.openedSkillsLabel = Ui.Label("OpenedSkills", t);
		Button.Make("Skip", t, victory.OnSkipClick);
		Button.Make("Continue", t, victory.OnContinueClick);
		return victory;
	}

	static GameObject Defeat(Transform parent) {
		var defeat = Ui.Off(Host.Add<UIDefeat>("Defeat", parent));
		Ui.Label("Caption", defeat.transform, "Defeat");
		defeat.collectedGold = Ui.Count("CollectedGold", defeat.transform);
		defeat.collectedCrystal = Ui.Count("CollectedCrystal", defeat.transform);
		Button.Make("Skip", defeat.transform, defeat.OnSkipClick);
		Button.Make("Continue", defeat.transform, defeat.OnContinue);
		return defeat.gameObject;
	}

	static UIReviveBlock Revive(Transform parent) {
		var revive = Host.Add<UIReviveBlock>("ReviveBlock", parent);
		revive.fadeTween = Ui.Tween<TweenAlpha>(Ui.Sprite("Fade", revive.transform).gameObject);
		revive.fadeTween.from = 0;
		revive.fadeTween.duration = 0.5f;
		revive.reviveSound = Prefabs.Sound("revive");
		revive.innerBlock = Ui.Off(Host.Obj("ReviveWindow", revive.transform));
		var t = revive.innerBlock.transform;
		revive.reviveTitle = Ui.Label("Title", t);
		revive.countDownLabel = Ui.Label("Countdown", t);
		revive.heart = Ui.Sprite("Heart", t);
		Button.Make("Revive", t, revive.OnReviveClick);
		Button.Make("Surrender", t, revive.OnSurrenderClick);
		return revive;
	}

	static void Pause(Transform parent) {
		// The menu hides itself as it loads, after its Awake has made it the one that losing
		// focus opens.
		var pause = Host.Add<PauseMenu>("PauseMenu", parent);
		pause.gameObject.AddComponent<UIBetaDisabler>();
		Ui.Label("Caption", pause.transform, "Pause");
		// Pressing the button does not fire the gun.
		Button.Make("Pause", parent, pause.OnPauseClick).gameObject.AddComponent<UIBlocker>();
		Button.Make("Resume", pause.transform, pause.OnResumeClick);
		Button.Make("Exit", pause.transform, pause.OnExitClick);
		// The cheat menu counts frames while the game runs; its label and buttons show in the
		// pause menu.
		var cheat = Host.Add<CheatMenu>("CheatMenu", parent);
		var cheats = Host.Obj("Cheats", pause.transform).transform;
		cheat.pauseMenu = pause;
		cheat.fpsLabel = Ui.Label("Fps", cheats);
		Button.Make("HalfSpeed", cheats, cheat.OnHalfSpeed);
		Button.Make("NormalSpeed", cheats, cheat.OnNormalSpeed);
		Button.Make("DoubleSpeed", cheats, cheat.OnDoubleSpeed);
		Button.Make("QuadSpeed", cheats, cheat.OnQuadSpeed);
		Button.Make("Win", cheats, cheat.OnLevelWin);
		Button.Make("WinDrop", cheats, cheat.OnLevelWinDrop);
		Button.Make("Win1", cheats, cheat.OnWin1);
		Button.Make("Win2", cheats, cheat.OnWin2);
		Button.Make("Win3", cheats, cheat.OnWin3);
		Button.Make("Lose", cheats, cheat.OnDefeat);
	}

	public static AlertManager Alert(Transform parent) {
		var alert = Host.Add<AlertManager>("Alert", parent);
		alert.window = Ui.Off(Host.Obj("AlertWindow", alert.transform));
		var t = alert.window.transform;
		alert.caption = Ui.Label("Caption", t);
		alert.text = Ui.Label("Text", t);
		alert.buttonLabel = Ui.Label("Buy", t);
		alert.buttonLabel.gameObject.AddComponent<Button>().onClick = alert.OnBuyClick;
		Button.Make("Cancel", t, alert.OnCancelClick);
		alert.resources = Ui.Resources(parent);
		var popup = Host.Add<UIAlert>("Popup", parent);
		popup.window = Ui.Off(Host.Obj("PopupWindow", popup.transform));
		popup.caption = Ui.Label("PopupTitle", popup.window.transform);
		popup.text = Ui.Label("PopupText", popup.window.transform);
		Button.Make("Ok", popup.window.transform, popup.OnOkClick);
		return alert;
	}
}
