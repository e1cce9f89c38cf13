using System.Collections.Generic;
using System.Linq;
using Unibill;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// A clean account with that cash and progress on the main menu, the shop tutorial done
	/// unless asked for; then the shop is opened.
	/// </summary>
	static void Open(float gold, float crystal, int progress = 0, bool tutorial = false) {
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		Host.Setup();
		AccountState.Cash = new Cash(gold, crystal);
		AccountState.LevelProgress = progress;
		if (!tutorial)
			PlayerPrefs.SetInt("Tutorial_" + (int)MenuTutorial.Shop, 1);
		Menu.state = MainMenuState.Start;
		Host.Load("MainMenu");
		Engine.Run(0.5f);
	}

	static void Tap(string name) {
		Host.Send(name, "OnClick", null);
		Engine.Run(0.2f);
	}

	internal static string Text(string name) {
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	static string Sprite(string name) {
		return GameObject.Find(name).GetComponent<UISprite>().spriteName;
	}

	[Fact]
	public void SkillsShopBuysAndEquipsWeapons() {
		Open(1500, 10);
		Tap("OpenShop");
		// Six weapons and a closed slot; the equipped rifle is selected.
		Assert.NotNull(GameObject.Find("6. closed"));
		Assert.Equal("Rifle", Text("SkillName"));
		Assert.Equal("1/5", Text("Level"));
		Assert.Equal(0.2f, Object.FindObjectOfType<UISkillSetter>().levelBar.value, 3);
		var weapon = Object.FindObjectOfType<UIWeaponSetter>();
		Assert.Equal(0.3f, weapon.paramMaxBars[0].value, 3);
		Assert.Equal(0.14f, weapon.paramBars[0].value, 3);
		Assert.Equal("Special Ability: None", Text("Ability"));

		Tap("5. laser");
		Assert.Equal("This is [00D5FE]premium[-] equipment. Buy it?", Text("UnlockText"));
		// The minigun opens after mission 3; bought now, it is unlocked and equipped.
		Tap("1. minigun");
		Assert.Equal("Will be available after mission [00D5FE]3[-]. Unlock it now?", Text("UnlockText"));
		Assert.Equal("1000(gold)", Text("Cost"));
		Tap("BuySkill");
		Assert.Equal("Confirm", Text("Caption"));
		Tap("Buy");
		Assert.Equal(500, AccountState.Cash.gold);
		Assert.Equal(1, Skills.Get("minigun").Level);
		Assert.Equal("minigun", AccountState.WeaponId);
		Assert.Equal("minigun", Sprite("WeaponIcon"));
		Assert.Equal("spread", Sprite("AbilityIcon"));

		// Short of cash the resource shop opens and nothing is taken.
		Tap("3. sniper");
		Tap("BuySkill");
		Assert.Equal("Not enough resources", Text("Caption"));
		Tap("Buy");
		Assert.True(GameObject.Find("ResourceWindow").activeSelf);
		Assert.Equal(500, AccountState.Cash.gold);
		Assert.Equal(0, Skills.Get("sniper").Level);

		// In a battle each hit of the bought minigun takes its damage off a golem: 5, or 10
		// when critical.
		Host.StartLevel(Host.ReadLevel(BattleTests.Golems(1)));
		Engine.Run(9);
		var golem = Enemy.all.Single();
		var hits = new List<float>();
		for (var i = 0; i < 60 && hits.Count < 4; i++) {
			var hp = golem.hp;
			Host.Touch(golem.transform.position);
			Engine.Step();
			if (golem.hp < hp)
				hits.Add(hp - golem.hp);
		}
		Assert.Equal(4, hits.Count);
		Assert.All(hits, hit => Assert.Contains(hit, new[] { 5f, 10f }));
		Assert.Contains(5f, hits);
	}

	[Fact]
	public void PowersAndFeaturesAreBoughtAndUsed() {
		Open(5000, 10, 8);
		AccountState.UnlockedPowers = 1;
		PlayerPrefs.SetInt("new_psy", 1);
		Tap("OpenShop");
		Tap("2Powers");
		// The new psy attack is selected and so seen.
		Assert.Equal("Psy Attack", Text("SkillName"));
		Assert.False(Skills.Get("psy").IsNew);

		// No feature upgrade while its skill is not bought.
		Tap("1. lightning");
		Tap("Feature0/Upgrade");
		Assert.Equal("Skill locked", Text("PopupTitle"));
		Tap("Ok");

		// Bought, the psy attack goes into the first free slot; its feature is upgraded.
		Tap("3. psy");
		Tap("BuySkill");
		Tap("Buy");
		Assert.Equal("psy", AccountState.GetPower(1));
		Tap("Feature0/Upgrade");
		Tap("Buy");
		Assert.Equal(1, Skills.Level("psy.damage"));
		Assert.Equal(2700, AccountState.Cash.gold);
		Engine.Run(2);
		Assert.Equal("2700", Text("Gold"));
		// Use takes it out again.
		Tap("Use");
		Assert.Null(AccountState.GetPower(1));
	}

	[Fact]
	public void PowerSlotsUnlockAndEmpty() {
		Open(500, 100);
		Tap("OpenShop");
		Assert.Equal("locked", Sprite("PowerBack1"));
		Tap("PowerPlace1");
		Assert.Equal("Locked slot", Text("Caption"));
		Tap("Buy");
		Assert.Equal(80, AccountState.Cash.crystal);
		Assert.Equal(1, AccountState.UnlockedPowers);
		Assert.Equal("empty", Sprite("PowerBack1"));

		Tap("PowerPlace0");
		Assert.Null(AccountState.GetPower(0));
		Assert.Null(GameObject.Find("PowerIcon0"));
		Tap("PowerPlace0");
		Assert.Equal("Empty slot", Text("PopupTitle"));
	}

	[Fact]
	public void ResourceShopSellsOnlyThroughBilling() {
		Open(500, 10);
		Tap("Resources");
		var packages = Object.FindObjectsOfType<UIPackage>();
		Assert.Equal(System.Enum.GetValues(typeof(BuyPackage)).Length, packages.Length);
		Assert.Equal("Handful of gold", GameObject.Find("Package #02").GetComponent<UIPackage>().caption.text);
		Assert.Equal("Pending...", GameObject.Find("Package #02").GetComponent<UIPackage>().price.text);
		Tap("Package #02");
		Assert.Equal("You are offline.", Text("PopupTitle"));
		Tap("Ok");
		Tap("Package #06");
		Assert.Equal("No video", Text("PopupTitle"));
		Tap("Ok");
		Assert.Equal(500, AccountState.Cash.gold);

		Unibiller.CompletePurchaseForTest(BuyPackage.SmallGold.PackageToItem());
		Assert.Equal(1000, AccountState.Cash.gold);
		Assert.Equal(0.99f, AccountState.Spent, 3);
		Assert.Equal("Congratulations!", Text("PopupTitle"));
		Tap("Ok");
		Engine.Run(2);
		Assert.Null(GameObject.Find("ResourceWindow"));

		Tap("Resources");
		Unibiller.CompletePurchaseForTest(BuyPackage.GoldX2Offer.PackageToItem());
		Assert.True(AccountState.IsDoubleCoinsActiveForever);
		Tap("Ok");
		Tap("Package #11");
		Assert.Equal("Already Purchased", Text("PopupTitle"));
	}

	[Fact]
	public void TutorialLeadsToTheShopOnce() {
		Open(500, 10, 0, true);
		Assert.Equal("Shop", Text("ArrowTip"));
		var button = GameObject.Find("OpenShop").transform;
		Assert.Equal("AttachPoint", button.parent.name);
		// The highlighted button takes the tap through the release and goes back in place.
		Tap("Release");
		Assert.NotNull(GameObject.Find("Menu/Shop"));
		Assert.Equal("Main", button.parent.name);
		Engine.Run(0.5f);
		Assert.Equal("Powers", Text("ArrowTip"));
		Tap("Release");
		Assert.NotNull(GameObject.Find("0. fireball"));
		Tap("Hint");
		Assert.False(UIHint.IsActive);

		// Done, it does not come back; the screens open and the widgets redraw.
		Tap("Back");
		Assert.NotNull(GameObject.Find("Menu/Main"));
		Assert.False(UIHint.IsActive);
		AccountState.WeaponId = "shotgun";
		Tap("OpenShop");
		Assert.Equal("shotgun", Sprite("WeaponIcon"));
		AccountState.WeaponId = "rifle";
		Menu.RefreshComponents();
		Assert.Equal("rifle", Sprite("WeaponIcon"));
	}

	[Fact]
	public void MapStartsChosenOpenLevelScreensGoBackSurvivalStarts() {
		Menu.levelCentered = false;
		Open(500, 10, 3);
		AccountState.TutorialStage = TutorialStageEnum.Finished;
		// Each screen but the main one goes back to it.
		foreach (var screen in new[] { Menu.Screen.Map, Menu.Screen.Quests, Menu.Screen.Planets }) {
			Menu.OpenScreen(screen);
			Tap("Back");
			Assert.NotNull(GameObject.Find("Menu/Main"));
		}
		Tap("Survival");
		Engine.Run(2);
		Assert.Equal("Survival", Application.loadedLevelName);

		Host.Load("MainMenu");
		Tap("Play");
		Assert.Equal("[12BDE5]Level 04:[-] Frozen Shore", Text("LevelName"));
		// The furthest open level and the open scouting level are marked new.
		Assert.NotNull(GameObject.Find("Level04/New"));
		Assert.NotNull(GameObject.Find("ScoutingI/New"));
		Assert.Null(GameObject.Find("Level03/New"));
		// A level beyond the furthest open one is not chosen.
		Tap("Level05");
		Assert.Equal("[12BDE5]Level 04:[-] Frozen Shore", Text("LevelName"));

		// An earlier level chosen and won again completes the daily quest for it.
		var quest = new DailyMissionQuest { Level = 2 };
		QuestManager.quests = new List<BaseQuest> { quest };
		BaseDailyQuest.EnableDailyQuestsByTime();
		LevelGameManager.Scan(MobType.Snake);
		Tap("Level03");
		Assert.Equal("[12BDE5]Level 03:[-] Snake Pass", Text("LevelName"));
		Tap("Start");
		QuestTests.Fight();
		Assert.Equal("Snake Pass", LevelGameManager.Level.caption);
		Assert.Equal(QuestStatus.Completed, quest.Status);
		Assert.Equal(3, AccountState.LevelProgress);

		// The scouting level, after the campaign, starts the Movement scene.
		Host.Load("MainMenu");
		Menu.OpenScreen(Menu.Screen.Map);
		Tap("ScoutingI");
		Assert.Equal("Scouting [12BDE5]I[-]", Text("LevelName"));
		Tap("Start");
		Engine.Run(2);
		Assert.Equal("Movement", Application.loadedLevelName);
	}

	[Fact]
	public void NewDailyQuestIsAnnouncedOnce() {
		Open(500, 10);
		var quests = QuestManager.quests = new List<BaseQuest> { new DailyMissionQuest(), new DailyKillMobQuest() };
		BaseDailyQuest.EnableDailyQuestsByTime();
		Host.Load("MainMenu");
		Engine.Run(0.5f);
		Assert.Equal("New daily quest", Text("PopupTitle"));
		Assert.StartsWith(quests[0].Title + ": ", Text("PopupText"));
		Tap("Ok");
		Assert.StartsWith(quests[1].Title + ": ", Text("PopupText"));
		Tap("Ok");
		// Cleared and saved, they are not told again.
		QuestManager.quests = quests.ConvertAll(q => BaseQuest.Load(q.Id, q.Type));
		Host.Load("MainMenu");
		Engine.Run(0.5f);
		Assert.Null(GameObject.Find("PopupWindow"));
	}
}
