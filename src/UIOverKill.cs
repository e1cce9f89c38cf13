/*
 * Kill-streak banner. Show maps a kill count to one of eight named stages, plays the voice clip
 * with the same name and animates the sprite. Only a stage higher than the last one shown is
 * displayed, until ClearStage resets the record.
 */
using UnityEngine;

public class UIOverKill : MonoBehaviour
{
    public UISprite sprite;
    public UITweener[] tweens;
    public AudioClip[] voices;
    /// <summary>
    /// Handle of the voice being played, so the next stage can stop it first.
    /// </summary>
    int soundId = -1;

    int stageIndex = -1;

    public void ClearStage()
    {
        stageIndex = -1;
    }

    public void Show(int killCount)
    {
        string stageName = null;
        int stage = 0;

        // Each check overwrites the one before, so the highest passed threshold wins: 35 kills
        // passes >29 but not >39, giving "Unstopable", stage 4. Nine or fewer leaves stageName
        // null and shows nothing.
        if (killCount > 9)     { stageName = "GoodJob";     stage = 1; }
        if (killCount > 14)    { stageName = "Brutal";      stage = 2; }
        if (killCount > 19)    { stageName = "KillingSpree"; stage = 3; }
        if (killCount > 29)    { stageName = "Unstopable";  stage = 4; }
        if (killCount > 39)    { stageName = "MonsterKill"; stage = 5; }
        if (killCount > 49)    { stageName = "Insane";      stage = 6; }
        if (killCount > 59)    { stageName = "Rampage";     stage = 7; }
        if (killCount > 69)    { stageName = "Godlike";     stage = 8; }

        // Repeated or lower counts are ignored; after ClearStage any stage of 1 or more shows
        // again.
        if (stageName == null || stage <= stageIndex)
            return;

        stageIndex = stage;

        // A stage with no clip of that name still shows its sprite, just without a voice.
        foreach (AudioClip clip in voices)
            if (clip.name.Equals(stageName))
            {
                AudioManager.StopById(soundId);
                soundId = AudioManager.Play(clip);
                break;
            }

        sprite.spriteName = stageName;
        sprite.MakePixelPerfect();

        foreach (UITweener tween in tweens)
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }
}
