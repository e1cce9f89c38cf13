/*
 * Drives the NGUI skill menu and several small tutorial and HUD helpers, and declares delegates
 * and enums shared with the rest of the game. UISkillList.OnToggle picks a skill id array from the
 * name of the active category toggle and builds seven icons, each given the shared UISkillSetter.
 * That setter renders one Skill and handles buying and equipping, passing weapons on to
 * UIWeaponSetter for stat bars. UITutorialRelease moves a highlighted object under the hint attach
 * point and puts it back on click. TutorialBlock records completion as PlayerPrefs keys, and
 * UIBlocker exposes one static flag to every caller.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AnimationOrTween;

public class UISkillList : MonoBehaviour {
	
	// set from editor
	public UISkillSetter skillDetails;
	public GameObject skillPrefab;
	/// <summary>
	/// Must hold at least seven slots, because OnToggle indexes 0 to 6 whatever the length of the
	/// chosen skill list.
	/// </summary>
	public GameObject[] skillSlots;
	
	//----------------------------------------------------------------
	public void OnToggle() {
		// Only the toggle switching on rebuilds the list, so the notification from the toggle
		// switching off is ignored.
		if (!UIToggle.current.value) {
			return;
		}
		string[] skillIds;
		// The category comes from the first character of the toggle's object name: "1" weapons,
		// "2" powers, "3" base skills. Any other name gives an empty array, so all seven slots
		// show as closed.
		if (UIToggle.current.name.StartsWith("1")) {
			skillIds = Skills.weaponSkills;
		} else if (UIToggle.current.name.StartsWith("2")) {
			skillIds = Skills.powerSkills;
		} else if (UIToggle.current.name.StartsWith("3")) {
			skillIds = Skills.baseSkills;
		} else {
			skillIds = new string[0];
		}
		
		UISkillIcon target = null;
		
		// Old children are cleared before the new icon is added, so repeated toggling doesn't
		// stack icons. With four ids, slots 4 to 6 get a null skill and a "closed" name.
		for (int i = 0; i < 7; i++) {
			Util.ClearChildren(skillSlots[i].transform);
			UISkillIcon skillIcon = NGUITools.AddChild(skillSlots[i], skillPrefab).GetComponent<UISkillIcon>();
			if (i >= skillIds.Length) {
				skillIcon.SetSkill(null, skillDetails);
				skillIcon.name = i + ". closed";
			} else {
				skillIcon.SetSkill(skillIds[i], skillDetails);
				skillIcon.name = i + ". " + skillIds[i];
				// The first listed skill is the default target. Later matches overwrite it, so the
				// last skill that is new (while no hint is active), the equipped weapon or the
				// power in slot 0 wins. With ids [a,b,c], b equipped and c new, c is activated.
				if (target == null) {
					target = skillIcon;
				}
				
				Skill skill = Skills.Get (skillIds[i]);
				if (skill.IsNew && !UIHint.IsActive) {
					target = skillIcon;
				} else if (skill is Weapon && skill.id.Equals(AccountState.WeaponId)) {
					target = skillIcon;
				} else if (skill is Power && skill.id.Equals(AccountState.GetPower(0))) {
					target = skillIcon;
				}

			}
		}
		
		// target stays null when no toggle prefix matches or the list is empty: nothing is selected.
		if (target != null)
			target.Activate();
	}
}

//============================================================================
public class UISkillSetter : GameStart {

	// set from editor
	public UILabel caption;
	public UILabel description;
	public UILabel cost;
	public UISprite icon;
	public UILabel levelLabel;
	public UISlider levelBar;
	public GameObject levelBlock;
	public GameObject unlock;
	public UILabel unlockLabel;
	public GameObject lockIcon;
	public UIFeatureSetter[] features;
	public UISprite[] featureBack;
	public UIToggle useToggle;
	public GameObject actionButton;
	public UIWeaponSetter weaponSetter;
	
	/// <summary>
	/// Stays null until SetSkill is called, so Init on an unselected panel does nothing.
	/// </summary>
	private Skill skill;

	//----------------------------------------------------------------
	public override void Init() {
		UpdateCost();
	}
	
	//----------------------------------------------------------------
	public void SetSkill(Skill skill) {
		// The skill is stored and drawn before it is marked touched, so the new flag is cleared
		// only after the panel shows it.
		this.skill = skill;
		UpdateCost();
		
		if (skill.IsNew) {
			Skills.SetTouched(skill.id);
		}
	}
	
	//----------------------------------------------------------------
	public virtual void UpdateCost() {
		// Single render pass that rereads everything from skill, so it can be called again after
		// any upgrade or equip change.
		if (skill == null) return;
		caption.text = skill.caption;
		description.text = skill.description;
		cost.text = skill.NextCost.ToString();
		bool locked = skill.IsLocked;
		bool usable = skill.IsUsable;
		// The unlock panel and the level block are opposites: one shows when the skill is not
		// usable, the other when it is.
		unlock.SetActive(!usable);
		lockIcon.SetActive(false);
		
		// Premium text takes priority over locked text, which takes priority over the plain
		// purchase prompt. The bracket tags are NGUI color markup.
		if (skill.IsPremium) {
			unlockLabel.text = "This is [00D5FE]premium[-] equipment. Buy it?";
		} else if (locked) {
			unlockLabel.text = string.Format("Will be available after mission [00D5FE]{0}[-]. Unlock it now?", skill.levelProgress);
		} else {
			unlockLabel.text = "Available now.\nBuy it to use.";
		}
		
		levelBlock.SetActive(usable);
		levelLabel.text = string.Format("{0}/{1}", skill.Level, skill.MaxLevel);
		// The float cast avoids integer division. Level 2 of MaxLevel 5 gives 0.4 and the label
		// "2/5".
		levelBar.value = (float)skill.Level / skill.MaxLevel;
		actionButton.SetActive(!skill.IsMaxLevel);
		
		UIPowerButton.SetIcon(icon, skill.id, usable);
		
		// feature bar
		for (int i = 0; i < 2; i++) {
			bool enabled = skill.features.Length > i;
			if (enabled) {
				features[i].SetFeature(skill.features[i]);
			}
			featureBack[i].spriteName = enabled ? "feature_block" : "feature_empty";
			features[i].gameObject.SetActive(enabled);
		}
		// Hidden by default and shown again only for usable weapons or powers below.
		useToggle.gameObject.SetActive(false);
		bool weapon = skill is PlayerWeapon;
		weaponSetter.gameObject.SetActive(weapon);
		// Weapons show their description through weaponSetter, so this label is cleared. Both
		// feature backs are forced to the block sprite whatever the feature count, and the toggle
		// reflects whether this weapon is equipped.
		if (weapon) {
			description.text = string.Empty;
			useToggle.gameObject.SetActive(usable);
			useToggle.value = AccountState.WeaponId.Equals(skill.id);
			weaponSetter.SetWeapon(skill as PlayerWeapon);
			featureBack[0].spriteName = "feature_block";
			featureBack[1].spriteName = "feature_block";
		}
		// The toggle is on when this power's id sits in any of power slots 0 to 2.
		if (skill is Power) {
			useToggle.gameObject.SetActive(usable);
			useToggle.value = false;
			for (int i = 0; i < 3; i++) {				
				if (skill.id.Equals(AccountState.GetPower(i))) {
					useToggle.value = true;
					break;
				}
			}			
		}
			
	}
	
	//-------------------------------------------------------
	public void OnBuyClick() {
		// Without enough cash only the minor click sound plays, and the Buy dialog still opens.
		// Its label is "unlock" when locked, "buy" at level 0 and "upgrade" otherwise.
		if (!AccountState.Cash.Has(skill.NextCost)) {
			AudioManager.PlayButtonClickMinor();
		}
		AlertManager.Buy(skill.NextCost, string.Format("{0} skill", skill.IsLocked ? "unlock" : (skill.Level == 0 ? "buy" : "upgrade")),
		    new UIAlertButton(() => {
			// The sound is chosen from IsLocked before the upgrade changes it. Level 1 after
			// Skills.Upgrade means a first purchase, so OnUseClick equips it at once, and
			// RefreshComponents redraws the menu.
			if (skill.IsLocked) {
					AudioManager.PlayUnlockSound();
				} else {
					AudioManager.PlayUpgradeSound();
				}
				Skills.Upgrade(skill.id);
				if (skill.Level == 1) {
					OnUseClick();
				}
				Menu.RefreshComponents();
			}), null, null);
	}
	
	//------------------------------------------------------------
	public void OnUseClick() {
		// A locked skill only shows an alert, so nothing is equipped.
		if (skill.IsLocked) {
			UIAlert.ShowFormat("Skill locked", "You have to buy skill [00D5FE]{0}[-] first.", skill.caption);
			return;
		}
		if (skill is PlayerWeapon) {
			// Clicking the equipped weapon forces its toggle back on, so the active weapon can't
			// be unchecked. Any other weapon is equipped and the menu refreshed.
			if (AccountState.WeaponId.Equals(skill.id)) {
				useToggle.value = true;
			} else {
				AccountState.WeaponId = skill.id;
				Menu.RefreshComponents();
			}
		}
		if (skill is Power) {
			// Powers act as a toggle. If this id is already in slots 0 to 2 it is removed and the
			// method returns.
			for (int i = 0; i < 3; i++) {
				if (skill.id.Equals(AccountState.GetPower(i))) {
					AccountState.SetPower(null, i);
					Menu.RefreshComponents();
					return;
				}
			}
			// Otherwise the first empty slot from 0 to UnlockedPowers is used. UnlockedPowers = 1
			// checks slots 0 and 1.
			for (int i = 0; i < AccountState.UnlockedPowers + 1 ; i++) {
				if (AccountState.GetPower(i) == null) {
					AccountState.SetPower(skill.id, i);
					Menu.RefreshComponents();
					return;
				}
			}
			// With every checked slot full, the slot at index UnlockedPowers is overwritten.
			AccountState.SetPower(skill.id, AccountState.UnlockedPowers);
			Menu.RefreshComponents();
		}
	}
}


//============================================================================
public class UIWeaponPlace: GameStart {

	// set from editor
	public UISprite weaponIcon;
	
	public override void Init() {
		// The sprite name is the equipped weapon id itself.
		weaponIcon.spriteName = AccountState.WeaponId;
	}
}

//============================================================================
public class UIWeaponSetter : GameStart {

	// set from editor
	public UILabel description;
	public UIProgressBar[] paramBars;
	public UIProgressBar[] paramMaxBars;
	public UILabel abilityLabel;	
	public UISprite abilityIcon;
	
	/// <summary>
	/// Null until SetWeapon, so UpdateCost returns early before then.
	/// </summary>
	private PlayerWeapon weapon;
	
	//-------------------------------------------------------
	public override void Init() {
		UpdateCost();
	}
	
	//-------------------------------------------------------
	public void SetWeapon(PlayerWeapon weapon) {
		this.weapon= weapon;
		UpdateCost();
	}
	
	//-------------------------------------------------------
	public virtual void UpdateCost() {
		if (weapon == null) return;
		description.text = weapon.description;

		// Current damage and knock are the max spec minus a penalty that shrinks as level rises,
		// while speed has none. damageSpec 0.8 at level 1 of 5 gives 0.8 - 0.2 * 0.8 = 0.64, and
		// at max level the bar equals the spec.
		paramBars[0].value = weapon.damageSpec - 0.2f * (1 - weapon.Level * 1f / weapon.MaxLevel);
		paramBars[1].value = weapon.speedSpec;
		paramBars[2].value = weapon.knockSpec - 0.1f * (1 - weapon.Level * 1f / weapon.MaxLevel);
		
		// The max bars always show the full spec, so the gap to the current bars is the remaining
		// upgrade headroom.
		paramMaxBars[0].value = weapon.damageSpec;
		paramMaxBars[1].value = weapon.speedSpec;
		paramMaxBars[2].value = weapon.knockSpec;

		// The label ends in "Special Ability: " with the icon following it. The icon is hidden
		// only for None, and every other ability sets its sprite below.
		abilityLabel.text = weapon.ability == WeaponAbility.None ? "Special Ability: None" : "Special Ability: ";
		abilityIcon.gameObject.SetActive(weapon.ability != WeaponAbility.None);
		switch (weapon.ability) {
		case WeaponAbility.Spread:
			abilityIcon.spriteName = "spread";
			break;
		case WeaponAbility.Penetration:
			abilityIcon.spriteName = "penetration";
			break;
		case WeaponAbility.Splash:
			abilityIcon.spriteName = "splash";
			break;
		default:
			break;
		}
		
	}
	
}

//============================================================================
[Serializable]
public class TutorialStep {
	/// <summary>
	/// One step of a tutorial. [Serializable] lets Unity store a list of these inside a
	/// TutorialBlock asset. delay defaults to zero.
	/// </summary>
	public string objectPath;
	public float delay = 0f;
	public bool showFade;
	public string arrowTip;
	public TutorialArrowPosition arrowPosition;
	public Talker talker;
	public string talkerPhrase;
}

public class TutorialBlock: ScriptableObject {

	public MenuTutorial stage;
	public List<TutorialStep> steps = new List<TutorialStep>();

	public static bool IsActive(MenuTutorial tutorial) {
		// Completion is keyed "Tutorial_" plus the enum's integer, so Shop uses "Tutorial_1". Only
		// whether the key exists matters, not its value.
		return !PlayerPrefs.HasKey("Tutorial_" + (int)tutorial);
	}
	
	//-------------------------------------------------------
	public void Complete() {
		PlayerPrefs.SetInt("Tutorial_" + (int)stage, 1);
	}
}

//============================================================================
public class UIOverScript : MonoBehaviour {

	public GameObject target;
	public string functionName;
	
	/// <summary>
	/// Runs every frame, so the message is sent repeatedly while hovered, not once. RequireReceiver
	/// makes Unity log an error if target has no such method.
	/// </summary>
	private void Update() {
		if (UICamera.hoveredObject == gameObject && !Fireball.waitForTutorialFireball) {
			target.SendMessage(functionName, SendMessageOptions.RequireReceiver);
		}
	}
}

//============================================================================
public class UIScanner : MonoBehaviour {

	public UIFollowTarget followTarget;
	public UILabel title;
	public UILabel description;
		
	/// <summary>
	/// Kept so OnClick can move this enemy back to the "Enemy" layer.
	/// </summary>
	private Enemy enemy;
	
	//--------------------------------------------------
	public void Show(Enemy enemy) {
		this.enemy = enemy;
		gameObject.SetActive(true);
		
		// Pins the panel to the enemy with zero offset. Types with no case, such as most caprals,
		// bosses and rocks, get the unknown text.
		followTarget.InitStatic(enemy.transform, Vector2.zero);
		switch (enemy.type) {
		case MobType.Scorpion:
			title.text = "Scorpion";
			description.text = "Small creature with no special skills. Looks like elixir inhaled life into the ice cube.";
			break;
		case MobType.ScorpionCapral:
			title.text = "Elder Scorpion";
			description.text = "Ages of life among ice made them tough and big. Anyway, larger creature means bigger reward.";
			break;
		case MobType.Snake:
			title.text = "Snake";
			description.text = "A rapid beast with quite harmful attack. Don’t let them come close.";
			break;
		case MobType.Golem:
			title.text = "Golem";
			description.text = "Slow moving ice cliff with lots of armor. Better destroy them before they reach the ship.";
			break;
		case MobType.Kamikadze:
			title.text = "Kamikadze";
			description.text = "Being fast and deadly as a rocket, kamikadzes sacrifice themselves causing enormous destruction.";
			break;
		case MobType.Screamer:
			title.text = "Screamer";
			description.text = "A cunning enemy that damages ship from distance with an ultrasonic scream.";
			break;
		case MobType.Catapult:
			title.text = "Catapult";
			description.text = "This creature throws devastating ice rocks. Don’t give them time to destroy ship.";
			break;
		case MobType.Breeder:
			title.text = "Breeder";
			description.text = "Giant master beast with unknown origin. The ability to spawn groups of kamikadze makes it feel like fighting with the whole army.";
			break;
		case MobType.FlyEgg:
			title.text = "Egg";
			description.text = "After it appears in sight, one have a very little time before a toxic explosion.";
			break;
		default:
			title.text = "UKNOWN";
			description.text = "We know nothing about this creature.";
			break;
		}
	}
	
	//--------------------------------------------------
	public void OnClick() {
		// Closing restores the enemy's layer, resets time, hides the panel and turns off the
		// tutorial camera effect.
		NGUITools.SetLayer(enemy.gameObject, LayerMask.NameToLayer("Enemy"));
		TimeManager.ResetTime();
		gameObject.SetActive(false);
		BaseGameManager.instance.tutorialMainCameraEffect.enabled = false;
	}
}

//============================================================================
public class UITutorialRelease : MonoBehaviour {
	/// <summary>
	/// Sized over the highlighted bounds so it catches the click meant for the object.
	/// </summary>
	public BoxCollider2D forwardCollider;
	
	private Transform oldParent;
	private Transform rootObject;
	private GameObject forwardObject;
	
	//-------------------------------------------------------
	public void Highlight(Transform rootObject, GameObject forwardObject, Bounds bounds) {
		this.rootObject = rootObject;
		this.forwardObject = forwardObject;
		
		// The original parent is saved before reparenting, so OnClick can return the object to it.
		oldParent = rootObject.parent;
		Reparent(AlertManager.Hint.attachPoint);
		
		Vector4 pos = forwardObject.transform.worldToLocalMatrix * bounds.center;
		// The collider area is the bounds transformed by forwardObject's worldToLocalMatrix, with
		// the size scaled by 1.2.
		Vector4 size = forwardObject.transform.worldToLocalMatrix * bounds.size * 1.2f;	
		
		// collider area
		forwardCollider.enabled = true;
		forwardCollider.offset = new Vector2(pos.x, pos.y);
		forwardCollider.size = new Vector2(size.x, size.y);
	}
	
	//-------------------------------------------------------
	void OnClick() {
		// release object
		forwardCollider.enabled = false;
		// The object is restored to its old parent, the hint is released, and then the click is
		// forwarded, so the highlighted object still performs its own action.
		Reparent(oldParent);
		
		UIHint.ReleaseHint();
		forwardObject.SendMessage("OnClick");
	}
	
	//-------------------------------------------------------
	void Reparent(Transform newParent) {
		// Does nothing if either transform is missing. The object takes the new parent's layer so
		// the matching camera draws it, and MarkParentAsChanged lets NGUI widgets find their new
		// panel.
		if (rootObject == null || newParent == null) return;
		rootObject.transform.parent = newParent;
		NGUITools.SetLayer(rootObject.gameObject, newParent.gameObject.layer);
		NGUITools.MarkParentAsChanged(rootObject.gameObject);
	}
}

// indicating that game has non-final state (e.g. only for test)
public class UIBetaDisabler : MonoBehaviour {
	/// <summary>
	/// Deactivates its own object on start, hiding everything under it.
	/// </summary>
	void Awake() {
		gameObject.SetActive(false);
	}
}

public class UIBlocker : MonoBehaviour {
	/// <summary>
	/// One static flag for all instances: any blocker pressed sets it and any release clears it, so
	/// the last event wins.
	/// </summary>
	public static bool blocked = false;
	
	public static void Block() {
		blocked = true;
	}
	
	public static void Unblock() {
		blocked = false;
	}
	
	private void OnPress (bool pressed) {
		if (pressed) {
			Block();
		} else {
			Unblock();
		}
	}
}

//============================================================================
public class UIOpenScreen : MonoBehaviour
{
	/// <summary>
	/// The screen passed to Menu.OpenScreen on click.
	/// </summary>
	public Menu.Screen screen;
	
	void OnClick()
	{
		Menu.OpenScreen(screen);
	}
}

//============================================================================
[ExecuteInEditMode]
public class UIResourceAnchor : MonoBehaviour {

	public UIWidget moneyBlock;
	public float offsetX;
	
	private void Update() {
		// Clamps x to at most offsetX minus the money block's width. offsetX 300 and width 120
		// give x at most 180. Min never moves the object right again, and it also runs in edit
		// mode.
		transform.localPosition = new Vector3(Mathf.Min(transform.localPosition.x, offsetX - moneyBlock.width), transform.localPosition.y, transform.localPosition.z);
	}
}

//============================================================================
public delegate void Action();

public enum AlertType {
	Simple = 0,
	Quest = 1
}

public enum PrefsParameterType {
	Bool = 0,
	Integer = 1,
	Float = 2
}

//============================================================================
public delegate void OnFire(Bullet bullet);

public delegate void OnBulletEvent(Bullet bullet);

public delegate bool OnBulletDeath(Bullet bullet);

public delegate void OnPowerTriggered(Power power);

public enum MobClass {
	Any = 0,
	Plain = 1,
	Capral = 2,
	Boss = 3,
	Rock = 4,
	Random = 5
}

/// <summary>
/// Each capral is its basic type plus 50, so Scorpion 0 becomes 50 and Breeder 5 becomes 55. Bosses
/// start at 100, each followed by a related type, and single objects start at 200.
/// </summary>
public enum MobType {
	// simple moving mobs
	Scorpion = 0,
	Snake,
	Golem,
	Screamer,
	Catapult,
	Breeder,
	
	// kamikadze always travels alone
	Kamikadze = 6,
	
	// bosses
	ScorpionCapral = 50,
	SnakeCapral,
	GolemCapral,
	ScreamerCapral,
	CatapultCapral,
	BreederCapral,
	
	WormBoss = 100,
	WormBullet,
	
	FlyBoss = 102,
	FlyEgg,
	
	FrogBoss = 104,
	FrogMonster,
	
	// single objects
	IceRock = 200,
	HardRock
}

public enum DropType {
	Coins = 0,
	Crystals,
	Bonus_Health,
	Bonus_Mana,
	Bonus_Time,
	Bonus_Rockets,
	Bonus_Exp,
	Bonus_Money,
	Elixir,
}

public delegate void OnEnemyAction(Enemy enemy);

public delegate void ResourceCallback(bool purchased);

public delegate void UIAlertButton();

public delegate StartPoint GetStartPoint();
public delegate void OnWaveStartAction(Wave wave);

public delegate void OnSpawnAction();

public delegate void RecycleDelegate(RecyclableObject obj);

public delegate void ParameterAction(float t);

public enum WeaponType {
	Rifle = 0,
	Minigun = 1,
	Sniper = 2,
	Rockets = 3,
	Shotgun = 4
}

public enum DailyMissionSubType {
	Gold = 0,
	Crystal = 1
}

public enum PlacementSnap {
	leftTop = 0,
	leftBottom = 1,
	rightTop = 2,
	rightBottom = 3
}

public interface SupersonicIAgent {
	void start();
	void onResume();
	void onPause();
	void setAge(int age);
	
	void setGender(string gender);
	
	void initRewardedVideo(string appKey, string userId);
	void showRewardedVideo();
	bool isRewardedVideoAvailable();
	void showRewardedVideo(string placementName);
	SupersonicPlacement getPlacementInfo(string name);

	void initInterstitial(string appKey, string userId);
	void showInterstitial();
	bool isInterstitialAdAvailalbe();

	void initOfferwall(string appKey, string userId);
	void showOfferwall();
	bool isOfferwallAvailable();
	void getOfferwallCredits();
}

public enum QuestStatus {
	Created = 0,
	Active,
	Completed,
	NotActiveByTime,
	NotActiveByQueue
}

public enum QuestType {
	MainQuest = 0,
	StarCollect,
	DailyMission,
	DailyKillMob
}

public interface IMissionQuest {
	int Level {
		get;
		set;
	}
}

public interface IProgressQuest {
	float Progress {
		get;
	}
}

public enum StoryPart {
	Intro = 0,
	Episode1,
	Episode2,
	Episode3,
	Episode4,
	Episode5,
	Episode6,
	Episode7,
	/// <summary>
	/// None sits far above the episode values.
	/// </summary>
	None = 10000
}

public enum TutorialStageEnum {
	Intro = 0,
	FirstLevel = 1,
	Finished = 2
}

public enum TutorialArrowPosition {
	Top = 0,
	Right = 1,
	Left = 2
}

public enum MenuTutorial {
	Quest = 0,
	Shop = 1,
	PowerUp = 2,
	Movement = 3,
	None = 100
}

public enum StoryStageEnum {
	Intro = 0,
	FirstLevel = 1,
	Finished = 2
}

public enum Talker {
	Pilot = 0,
	Center,
	Planet,
	Elixir,
	Professor,
	Boss,
	ClosedPlanet,
	None = 100
}

public enum NPC {
	Center = 0,
	Professor
}

public delegate void FingerTouchedEventHandler();
/// <summary>
/// Handlers must assign lastPosition before returning, as out requires.
/// </summary>
public delegate void FingerLiftedEventHandler(out float lastPosition);
public delegate void JoystickMoveEventHandler(Vector3 relativeVector);

public enum PackType {
	Starter = 0,
	Medium
}

public enum PowerUp {
	SpellPower = 0,
	FireBullets,
	FastBullets,
	Luck,
	HappyHours,
	Shield
}

public enum WeaponAbility {
	None = 0,
	Spread,
	Penetration,
	Splash
}

public enum BuyPackage {
	
	// -- money ---
	DoubleGold = 0,
	SmallGold,
	NormalGold,
	BigGold,
	
	// -- special ---
	Special,
	Free,
	
	// -- crystals ---
	SmallCrystal,
	NormalCrystal,
	BigCrystal,
	GiantCrystal,

	/// <summary>
	/// Set explicitly to 10, which is also the next value after GiantCrystal (9).
	/// </summary>
	GoldX2Offer = 10
}

public enum MainMenuState {
	Start = 0,
	AfterLevel,
	Planets
}

//===================================================================
struct ABCDStruct {
	public UInt32 A;
	public UInt32 B;
	public UInt32 C;
	public UInt32 D;
}

namespace FiniteStateMachine {
	public delegate void OnLogMessage(string message);
	/// <summary>
	/// Parameterless predicate returning bool.
	/// </summary>
	public delegate bool Condition();
}

namespace AnimationOrTween
{
	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward carry opposite signs with Toggle at zero. DisableCondition below
		/// uses the same -1, 0, 1 pattern.
		/// </summary>
		Reverse = -01,
		Toggle = 00,
		Forward = 01,
	}
	
	public enum EnableCondition
	{
		DoNothing = 00,
		EnableThenPlay = 01,
		IgnoreDisabledState = 02,
	}
	
	public enum DisableCondition
	{
		DisableAfterReverse = -01,
		DoNotDisable = 00,
		DisableAfterForward = 01,
	}
	
	public enum Trigger
	{
		/// <summary>
		/// Leading zeros are ordinary decimal in C#, so 08 and 09 are valid and the values run 0 to
		/// 13.
		/// </summary>
		OnClick = 00,
		OnHover = 01,
		OnPress = 02,
		OnHoverTrue = 03,
		OnHoverFalse = 04,
		OnPressTrue = 05,
		OnPressFalse = 06,
		OnActivate = 07,
		OnActivateTrue = 08,
		OnActivateFalse = 09,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
