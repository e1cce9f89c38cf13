using UnityEngine;

/// <summary>
/// The main menu: its screens, the level map, cash, quests, settings and the menu tutorials.
/// </summary>
public class Menu : MonoBehaviour {
	public enum Screen {
		Main = 0,
		Map,
		Shop,
		Quests,
		Planets
	}

	/// <summary>
	/// Set before the menu loads; picks the screen it opens with.
	/// </summary>
	public static MainMenuState state = MainMenuState.Start;
	/// <summary>
	/// False after a new level opens: the map then moves its selection to that level.
	/// </summary>
	public static bool levelCentered = false;

	static Menu instance;
	static int selected;

	// set from editor
	public GameObject[] screens;
	public BaseLevel[] levels;
	public GameObject[] newMarks;
	public UILabel levelLabel;
	public UICountLabel gold;
	public UICountLabel crystal;
	public UILabel questsLabel;
	public TutorialBlock[] tutorials;

	void Awake() {
		instance = this;
	}

	void Start() {
		if (!levelCentered) {
			// The furthest open campaign level; the list runs in play order.
			for (int i = 0; i < levels.Length; i++) {
				if (levels[i] is ProgressLevel && levels[i].IsOpen) {
					selected = i;
				}
			}
			levelCentered = true;
		}
		gold.DirectCount = (int)AccountState.Cash.gold;
		crystal.DirectCount = (int)AccountState.Cash.crystal;
		OpenScreen(state == MainMenuState.Start ? Screen.Main : (state == MainMenuState.Planets ? Screen.Planets : Screen.Map));
		NotifyDailyQuests();
	}

	/// <summary>
	/// Tells of the first daily quest that has come since the last time, then of the next on Ok.
	/// </summary>
	static void NotifyDailyQuests() {
		foreach (BaseDailyQuest quest in QuestManager.GetQuestsByType<BaseDailyQuest>()) {
			if (quest.NeedNotify) {
				quest.NeedNotify = false;
				quest.Save();
				UIAlert.Show("New daily quest", string.Format("{0}: {1}", quest.Title, quest.Objective), NotifyDailyQuests);
				return;
			}
		}
	}

	public static void OpenScreen(Screen screen) {
		for (int i = 0; i < instance.screens.Length; i++) {
			instance.screens[i].SetActive(i == (int)screen);
		}
		RefreshComponents();
		instance.StartTutorial();
	}

	/// <summary>
	/// Redraws every active widget after the account changed.
	/// </summary>
	public static void RefreshComponents() {
		foreach (GameStart widget in NGUITools.FindActive<GameStart>()) {
			widget.Init();
		}
		instance.gold.Count = (int)AccountState.Cash.gold;
		instance.crystal.Count = (int)AccountState.Cash.crystal;
		instance.levelLabel.text = instance.levels[selected].MapName;
		for (int i = 0; i < instance.newMarks.Length; i++) {
			instance.newMarks[i].SetActive(instance.levels[i].IsNew);
		}
		string quests = string.Empty;
		foreach (BaseQuest quest in QuestManager.quests) {
			if (quest.IsVisibleToUser) {
				quests += string.Format("{0}: {1}{2}\n", quest.Title, quest.Objective, quest.IsCompleted ? " [00D5FE]Done![-]" : string.Empty);
			}
		}
		instance.questsLabel.text = quests;
	}

	/// <summary>
	/// The first unfinished tutorial whose first target is on screen starts.
	/// </summary>
	void StartTutorial() {
		foreach (TutorialBlock tutorial in tutorials) {
			if (UIHint.IsActive || !TutorialBlock.IsActive(tutorial.stage)) {
				continue;
			}
			string path = tutorial.steps.Count > 0 ? tutorial.steps[0].objectPath : null;
			if (string.IsNullOrEmpty(path) || GameObject.Find(path) != null) {
				UIHint.Show(tutorial);
			}
		}
	}

	public void OnPlayClick() {
		if (AccountState.TutorialStage == TutorialStageEnum.Intro) {
			UISceneManager.LoadIntro(StoryPart.Intro);
		} else if (AccountState.TutorialStage == TutorialStageEnum.FirstLevel) {
			UISceneManager.LoadTutorial();
		} else {
			OpenScreen(Screen.Map);
		}
	}

	/// <summary>
	/// Selects a level of the map; one not open leaves the selection as it was.
	/// </summary>
	public void OnLevelClick(int index) {
		if (levels[index].IsOpen) {
			selected = index;
			RefreshComponents();
		}
	}

	public void OnStartClick() {
		UISceneManager.LoadGame(levels[selected]);
	}

	public void OnResourcesClick() {
		AlertManager.Resources.Show((bool purchased) => RefreshComponents());
	}

	/// <summary>
	/// Claims every completed quest's reward.
	/// </summary>
	public void OnClaimClick() {
		foreach (BaseQuest quest in QuestManager.quests.ToArray()) {
			if (quest.IsCompleted) {
				quest.ClaimReward();
			}
		}
		QuestManager.Save();
		RefreshComponents();
	}

	public void OnSoundClick() {
		if (AccountState.IsSoundEnabled) {
			AudioManager.SoundOff();
		} else {
			AudioManager.SoundOn();
		}
	}

	public void OnMusicClick() {
		if (AccountState.IsMusicEnabled) {
			AudioManager.MusicOff();
		} else {
			AudioManager.MusicOn();
		}
	}
}
