/*
 * Scene switcher with a loading overlay. Load resets time, stops Exec tasks and tells audio about
 * the scene change. It then either loads at once or runs Loading: fade in, load asynchronously,
 * wait for preparation in the Game scene, fade out. The typed loaders first store the state the
 * next scene reads, then call Load. The Is… properties compare the loaded scene's name with fixed
 * strings.
 */
using UnityEngine;
using System.Collections;

public class UISceneManager : MonoBehaviour
{
    static UISceneManager instance;
    public TweenAlpha fadeTween;
    public UILabel tipsLabel;
    public GameObject loadingRoot;
    public ProgressLevel tutorialLevel;
    
    static string[] tips = new string[] {
        "Upgrade your weapons to increase firepower.",
        "Use powerups to win difficult level.",
        "Don't forget to collect rewards from the completed quests.",
        "Quests significatly increase level rewards.",
        "Visit previous levels and scouting missions to earn resources.",
        "Collect most of the elixir to earn more stars.",
        "Winning level with three stars gives additional crystal.",
        "Elixir has short living time. Collect it as fast as you can.",
        "Use hold to fire continiously.",
        "Powers are great against hords of enemies.",
        "Use combination of powers to crush the enemies.",
        "Don't forget to upgrade your life and mana.",
        "Beware of Kamikadze! They cause a lot of damage.",
        "Energy level restores over time.",
        "All powers has additional upgrades.",
        "Unlock additional slots to equip multiple powers at once.",
        "Any purchase will remove ads."
    };

    void Awake()
    {
        // Keeps the first instance; later copies do not replace it.
        if (instance == null)
            instance = this;
    }

    public IEnumerator Loading(string levelName)
    {
        tipsLabel.text = "[00d5fe]Tips:[-] " + tips.GetRandom();
        loadingRoot.SetActive(true);
        fadeTween.duration = 0.3f;
        fadeTween.PlayForward();

        // The tween disables itself when done, so this waits until the overlay is fully faded in.
        while (fadeTween.enabled)
            yield return null;

        yield return Application.LoadLevelAsync(levelName);

        if (IsGame)
            while (!PrepareManager.finished)
                yield return null;

        fadeTween.duration = 0.5f;
        // Toggle plays the fade in the other direction, hiding the overlay over 0.5 s.
        fadeTween.Toggle();

        while (fadeTween.enabled)
            yield return null;

        loadingRoot.SetActive(false);
    }

    public static bool IsIntro
    {
        get { return "Intro".Equals(Application.loadedLevelName); }
    }

    public static bool IsMainMenu
    {
        get { return "MainMenu".Equals(Application.loadedLevelName); }
    }

    public static bool IsGame
    {
        get { return "Game".Equals(Application.loadedLevelName); }
    }

    public static bool IsMovement
    {
        get { return "Movement".Equals(Application.loadedLevelName); }
    }

    public static void Load(string levelName, bool immediate = false)
    {
        TimeManager.ClearTime(1f);
        Exec.StopAll();
        AudioManager.OnSceneChange();

        if (immediate)
            Application.LoadLevel(levelName);
        else
            instance.StartCoroutine(instance.Loading(levelName));
    }

    public static void LoadTutorial(bool immediate = false)
    {
        LoadGame(instance.tutorialLevel, immediate);
    }

    public static void LoadGame(BaseLevel level, bool immediate = false)
    {
        BaseGameManager.level = level;

        // Progress levels open the Game scene; any other level type opens Movement.
        if (level is ProgressLevel)
            Load("Game", immediate);
        else
            Load("Movement", immediate);
    }
    public static void LoadSurvival(bool immediate = false)
    {
        Load("Survival", immediate);
    }

    public static void LoadIntro(StoryPart storyPart, bool immediate = false)
    {
        Intro.storyPart = storyPart;
        Load("Intro", immediate);
    }

    public static void LoadMenu(MainMenuState state, bool immediate = false)
    {
        Menu.state = state;
        Load("MainMenu", immediate);
    }
}
