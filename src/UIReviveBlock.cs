/*
 * Revive offer shown when the base falls. Show pauses the game and starts Countdown, which fades
 * the block in and counts ten seconds on the real-time clock. Timing out or surrendering ends the
 * game. Reviving goes through a crystal purchase alert that stops the countdown; cancelling that
 * alert starts it again.
 */
using UnityEngine;
using System.Collections;

public class UIReviveBlock : MonoBehaviour
{
    public const float reviveTime = 10f;

    public UILabel reviveTitle;
    public UILabel countDownLabel;
    public UISprite heart;
    public AudioClip reviveSound;

    public GameObject innerBlock;
    public TweenAlpha fadeTween;

    int soundId = 0;
    /// <summary>
    /// Starts at 3 and goes up by one after each revive, so revives cost 3, 4, 5 and so on for this
    /// block.
    /// </summary>
    int reviveCost = 3;
    /// <summary>
    /// Static, so the revive count outlives this block instance.
    /// </summary>
    public static int reviveTimes = 0;

    Cash Cost { get { return new Cash(0, reviveCost); } }

    public void Show()
    {
        if (!TimeManager.IsPaused)
            TimeManager.GlobalPause(true);
        
        StartCoroutine("Countdown");
        Analytics.StartPopUp();
    }

    public void OnSurrenderClick()
    {
        Close();
        BaseGameManager.instance.GameOver();
    }

    public void OnReviveClick()
    {
        AudioManager.StopById(soundId);
        StopCoroutine("Countdown");
        
        // Cancelling the purchase restarts Countdown from the beginning, fade included, with a
        // full ten seconds.
        AlertManager.Buy(Cost, "revive", new UIAlertButton(DoRevive), new UIAlertButton(() => { StartCoroutine("Countdown"); }));
    }

    void DoRevive()
    {
        Close();

        Base.Revive();
        AccountState.Cash.AddCrystal(-reviveCost);
        GameMenu.UpdateResources(null);
        StopCoroutine("Countdown");

        Analytics.Event("Revive:Count", BaseGameManager.level.EventPrefix, 1f);
        // Reports the price before the increment below, i.e. the cost just paid.
        Analytics.Spent("Revive", (reviveTimes + 1).ToString(), Cost);

        reviveCost++;
        reviveTimes++;
    }

    IEnumerator Countdown()
    {
        reviveTitle.text = "Revive " + reviveCost + "(crystal)";
        countDownLabel.text = reviveTime.ToString();
        heart.color = Util.RGB(255, 56, 56);
        innerBlock.SetActive(true);
        fadeTween.PlayForward();

        // Time.realtimeSinceStartup does not depend on time scale, so these timers keep running
        // with the game paused.
        float startTime = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < startTime + fadeTween.duration)
            yield return null;

        soundId = AudioManager.Play(reviveSound);
        AudioManager.SetMusicVolume(0f);
        startTime = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < startTime + reviveTime)
        {
            // Rounds the time remaining, e.g. 3.4 s elapsed shows 7.
            countDownLabel.text = Mathf.RoundToInt(reviveTime - (Time.realtimeSinceStartup - startTime)).ToString();
            // The heart fades from red to white across the ten seconds.
            heart.color = Color.Lerp(Util.RGB(255, 56, 56), Color.white, (Time.realtimeSinceStartup - startTime) / reviveTime);
            yield return null;
        }

        Close();
        BaseGameManager.instance.GameOver();
    }

    void Close()
    {
        AudioManager.SetMusicVolume(1f);
        Analytics.FinishPopUp("Revive");
        TimeManager.GlobalPause(false);
        innerBlock.SetActive(false);
        fadeTween.ResetToBeginning();
    }
}
