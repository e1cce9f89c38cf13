/*
 * Drives the in-level HUD through a static instance: health and mana bars, wave number and
 * progress, gold and crystal counters, the info banner and the overkill banner. Awake picks the
 * health bar that fits the scene. Update then refreshes the bars every frame from Base.instance.
 * Other code calls the static helpers, so they work only after Awake has set instance.
 */
using UnityEngine;
using com.ootii.Messages;

public class GameMenu : MonoBehaviour
{
    public static GameMenu instance;
    public UISlider healthBar;
    public UISlider manaBar;
    public UISlider movementHealthBar;
    public UILabel levelProgress;
    public UISprite bossIcon;
    public UISlider waveProgress;
    public PlayerFireSystem fireSystem;
    public GameObject target;
    public UICountLabel goldLabel;
    public UICountLabel crystalLabel;
    public TweenScale goldTween;
    public TweenScale crystalTween;
    public GameObject powers;
    public UIVictory victory;
    public GameObject defeat;
    public UILabel infoLabel;
    public UISprite infoBack;
    public UIReviveBlock reviveBlock;
    public UIOverKill overkill;
    public UIScanner scanner;
    public Camera highlightCamera;

    void Awake()
    {
        instance = this;
        if (UISceneManager.IsMovement)
        {
            // In the Movement scene the movement health bar stands in for the regular one, and the
            // mana bar's parent is hidden.
            healthBar = movementHealthBar;
            manaBar.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            movementHealthBar.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Skips the whole refresh until a base exists, so the life and mana reads are never made
        // on null.
        if (Base.instance == null) return;
        healthBar.value = Base.instance.life / Base.instance.maxLife;

        if (UISceneManager.IsGame)
        {
            // Mana regenerates and is shown only in the Game scene.
            Base.RegenerateManaNow();
            manaBar.value = Base.instance.mana / Base.instance.maxMana;
        }
        
        // Wave progress is polled only while its label is visible and it is not a boss level.
        if (BaseGameManager.instance != null && levelProgress.gameObject.activeInHierarchy && !LevelGameManager.isBoss)
            SetWaveProgress(BaseGameManager.instance.LevelProgress);
    }

    void OnApplicationPause(bool pause)
    {
        // Pauses when the application is suspended; resuming is left to the player through the
        // pause menu.
        if (pause)
            PauseMenu.Pause();
    }

    public static void SetWaveNumber()
    {
        instance.levelProgress.text = BaseGameManager.instance.CurrentWave.ToString();
    }

    public static void SetWaveProgress(float value)
    {
        float minimum = 0.154f;
        // Maps 0..1 onto minimum..1, so the bar never looks empty: 0 gives 0.154, 0.5 gives 0.577,
        // 1 gives 1.
        instance.waveProgress.value = minimum + (1f - minimum) * value;
    }

    public static void ShowInfo(string text, bool withBack)
    {
        instance.infoBack.gameObject.SetActive(withBack);
        // A banner with a backing sprite uses coloured text with no effect; one without a backing
        // uses black text with an outline.
        instance.infoLabel.effectStyle = withBack ? UILabel.Effect.None : UILabel.Effect.Outline;
        instance.infoLabel.color = withBack ? Util.RGB(3, 237, 240) : Color.black;
        instance.infoLabel.text = text;
        TweenAlpha tween = instance.infoLabel.transform.parent.GetComponent<TweenAlpha>();
        // Restarts the fade on the label's parent, so a new message replays the full animation
        // even if the last one is still running.
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    public static void ClearOverkill()
    {
        instance.overkill.ClearStage();
    }

    public static void ShowOverkill(int killCount)
    {
        instance.overkill.Show(killCount);
    }

    public static void UpdateResources(Cash addedResources = null)
    {
        // With no added amount the counters are written through DirectCount and the pulse tweens
        // are skipped. Otherwise a pulse plays for each currency that went up, and Count is set.
        // Casts to int drop fractions.
        if (addedResources == null)
        {
            instance.goldLabel.DirectCount = (int)AccountState.Cash.gold;
            instance.crystalLabel.DirectCount = (int)AccountState.Cash.crystal;
        }
        else
        {
            if ((int)addedResources.gold > 0)
                Util.RestartTween(instance.goldTween);
            if ((int)addedResources.crystal > 0)
                Util.RestartTween(instance.crystalTween);

            instance.goldLabel.Count = (int)AccountState.Cash.gold;
            instance.crystalLabel.Count = (int)AccountState.Cash.crystal;
        }
    }
}
