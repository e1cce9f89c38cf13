/*
 * Pause overlay whose Awake stores the latest instance in a static field, so code elsewhere can
 * open it without a reference. Opening and closing switch the global pause, sounds and popup
 * analytics together.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    static PauseMenu instance;
   
    void Awake()
    {
        instance = this;
    }

    public void OnPauseClick()
    {
        gameObject.SetActive(true);
        Analytics.StartPopUp();
        TimeManager.GlobalPause(true);
        AudioManager.PauseSounds();
    }

    public void OnResumeClick()
    {
        gameObject.SetActive(false);
        Analytics.FinishPopUp("Pause");
        TimeManager.GlobalPause(false);
        AudioManager.ResumeSounds();
    }

    public void OnExitClick()
    {
        OnResumeClick();
        // Resumes first so time and sound are restored before the level exits.
        BaseGameManager.instance.ExitLevel();
    }

    public static void Pause()
    {
        // The activeSelf check stops a second pause, and a second StartPopUp, while the menu is
        // already open.
        if (instance != null && !instance.gameObject.activeSelf)
            instance.OnPauseClick();
    }
}
