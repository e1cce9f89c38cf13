using UnityEngine;

public class UIOverKill : MonoBehaviour
{
    public UISprite sprite;
    public UITweener[] tweens;
    public AudioClip[] voices;
    int soundId = -1;

    int stageIndex = -1;

    public void ClearStage()
    {
        stageIndex = -1;
    }

    public void Show(int killCount)
    {
        string ovk = null;
        int stg = 0;

        if (killCount > 9)     { ovk = "GoodJob";     stg = 1; }
        if (killCount > 14)    { ovk = "Brutal";      stg = 2; }
        if (killCount > 19)    { ovk = "KillingSpree"; stg = 3; }
        if (killCount > 29)    { ovk = "Unstopable";  stg = 4; }
        if (killCount > 39)    { ovk = "MonsterKill"; stg = 5; }
        if (killCount > 49)    { ovk = "Insane";      stg = 6; }
        if (killCount > 59)    { ovk = "Rampage";     stg = 7; }
        if (killCount > 69)    { ovk = "Godlike";     stg = 8; }

        if (ovk == null || stg <= stageIndex)
            return;

        stageIndex = stg;

        foreach (AudioClip clip in voices)
            if (clip.name.Equals(ovk))
            {
                AudioManager.StopById(soundId);
                soundId = AudioManager.Play(clip);
                break;
            }

        sprite.spriteName = ovk;
        sprite.MakePixelPerfect();

        foreach (UITweener prts in tweens)
        {
            prts.ResetToBeginning();
            prts.PlayForward();
        }
    }
}
