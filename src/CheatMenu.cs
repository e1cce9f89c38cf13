/*
 * Debug panel that shows a frame-rate readout and offers buttons to change the game speed, force a
 * win with a chosen star count, or force a defeat. Every button hands control back through
 * pauseMenu.OnResumeClick, so the pause overlay closes and play resumes after the cheat is
 * applied. The forced outcomes share KillAll, which repeatedly damages every enemy on a 0.1 s
 * timer until CancelInvoke("Killer") stops it.
 */
using UnityEngine;

public class CheatMenu : MonoBehaviour
{
    public PauseMenu pauseMenu;
    const float fpsUpdateInterval = 0.2f;
    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    /// <summary>
    /// Starts at one second, so the first readout comes after a full second; later readouts come
    /// every fpsUpdateInterval.
    /// </summary>
    float timeleft = 1f; // Left time for current interval
    public UILabel fpsLabel;

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds the frame's rate scaled by timeScale, e.g. deltaTime 0.02 at timeScale 1 adds 50;
        // the average over the interval is the readout.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0f)
        {
            float fps = accum / frames;
            fpsLabel.text = string.Format("{0:F2} FPS", fps);

            if (fps < 10)
                fpsLabel.color = Color.red;
            else if (fps < 30)
                fpsLabel.color = Color.yellow;
            else
                fpsLabel.color = Color.green;

            timeleft = fpsUpdateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    public void OnHalfSpeed()
    {
        TimeManager.SetBaseTime(0.2f);
        pauseMenu.OnResumeClick();
    }
    public void OnNormalSpeed()
    {
        TimeManager.SetBaseTime(1f);
        pauseMenu.OnResumeClick();
    }
    public void OnDoubleSpeed()
    {
        TimeManager.SetBaseTime(2f);
        pauseMenu.OnResumeClick();
    }
    public void OnQuadSpeed()
    {
        TimeManager.SetBaseTime(4f);
        pauseMenu.OnResumeClick();
    }
    public void OnLevelWin()
    {
        BaseGameManager.instance.spawn.onAllEnemyDead();
        pauseMenu.OnResumeClick();
    }

    void KillAll()
    {
        // Raises the base time factor, sets Killer to run at once and then every 0.1 s, and turns
        // on godMod, so enemies die fast while the base cannot be lost.
        TimeManager.SetBaseTime(25f);
        InvokeRepeating("Killer", 0f, 0.1f);
        Base.instance.godMod = true;
    }

    public void OnLevelWinDrop()
    {
        KillAll();
        // Unity's integer Random.Range excludes the maximum, so this picks 0 to 3 stars.
        LevelGameManager.StarCountOverride = Random.Range(0, 4);
        pauseMenu.OnResumeClick();
    }

    public void OnWin1()
    {
        KillAll();
        LevelGameManager.StarCountOverride = 1;
        pauseMenu.OnResumeClick();
    }
    public void OnWin2()
    {
        KillAll();
        LevelGameManager.StarCountOverride = 2;
        pauseMenu.OnResumeClick();
    }
    public void OnWin3()
    {
        KillAll();
        LevelGameManager.StarCountOverride = 3;
        pauseMenu.OnResumeClick();
    }

    public void OnDefeat()
    {
        KillAll();

        // Undoes KillAll's godMod so the base can fall.
        Base.instance.godMod = false;
        LevelGameManager.StarCountOverride = 0;

        // Stops the killing after a random part of the level duration, e.g. Duration 100 gives a
        // delay between 10 and 60, so the run ends partway through.
        Exec.Do(BaseGameManager.level.Duration * Random.Range(0.1f, 0.6f), delegate { CancelInvoke("Killer"); });
        pauseMenu.OnResumeClick();
    }

    void Killer()
    {
        foreach (Enemy enemy in Enemy.all)
        {
            if (enemy.IsDead)
                continue;
            // Living enemies take 10 × Complexity on each 0.1 s tick; dead ones are skipped.
            enemy.ApplyDamage(10f * BaseGameManager.Complexity);
        }
    }
}
