/*
 * Runs a side-scrolling movement level. Update moves the listed transforms along x at the level
 * speed and tracks the distance travelled, which progress is derived from. Joystick drags move the
 * player base vertically at an eased speed and trigger turn animations and a move sound. Awake
 * falls back to the spawner's level, hooks up the joystick, then hands Level to MovementSpawn.
 * When every enemy is dead, the base joins the moving transforms at double speed. A first-run
 * tutorial slows time, highlights the first rocks, and is remembered in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MovementGameManager : BaseGameManager
{
    public const int extends = 100;
    const float maxMoves = 1.0f;
    const float normalMovementZone = 0.75f;

    public List<Transform> movementTransforms = new List<Transform>();

    public CNJoystick joystick;

    public AudioClip[] moveSounds;

    private bool isPaused = true;
    private float pauseChangeTime;

    new public static MovementGameManager Instance
    {
        get
        {
            return instance as MovementGameManager;
        }
    }

    new public static MovementLevel Level
    {
        get
        {
            return BaseGameManager.level as MovementLevel;
        }
    }

    public Transform SpawnPoint { get { return Spawn.spawnPoint.transform; } }

    public float BaseOffset { get { return distance - 320f; } }

    public override float LevelProgress
    {
        get
        {
            // Distance past the start is converted to seconds, then divided by the run length.
            // Example: distance 3640 with W 640, speed 100 and Duration 60 gives (3320 − 320) / 60
            // / 100 = 0.5.
            return (BaseOffset - WorldRoot.W / 2f) / Spawn.Duration / Level.speed;
        }
    }

    protected MovementSpawn Spawn { get { return spawn as MovementSpawn; } }

    float movedInDirection = 0f;
    float movedSinceIdle = 0f;
    bool moveSoundPlayed = false;

    float distance;
    protected override float CalculateComplexity()
    {
        return level.complexity;
    }

    protected override BackgroundType GetBackgroundType()
    {
        if (Level.stage > 4)
            return BackgroundType.Rocks;

        if (Level.stage > 2) 
            return BackgroundType.Moon;

        return BackgroundType.Simple;
    }

    protected override void Awake()
    {
        if (level == null)
        {
            Debug.LogWarning("Level is not set.");

            // If neither this manager nor the spawner has a level, the object is disabled and
            // nothing below runs.
            if (Spawn.level != null) level = Spawn.level;
            else
            {
                gameObject.SetActive(false);
                return;
            }
        }

        joystick.JoystickMovedEvent += delegate(Vector3 moveVector)
        {
            // The base moves only while the button is held and neither the UI, time nor movement
            // is paused.
            if (!UIBlocker.blocked && Input.GetMouseButton(0) && !TimeManager.IsPaused && !isPaused)
            {
                float currentPosition = Base.Root.position.y;
                float targetPosition = WorldRoot.H / 2 * moveVector.y;
                float maxPosition = WorldRoot.H / 2;

                // The target height is the stick's y scaled to half the world height and kept
                // within ±H/2. The result is the gap between that target and the base's current
                // height.
                float posDifference = Mathf.Clamp(targetPosition, -maxPosition, maxPosition) - currentPosition;

                const float distanceShare = 0.3f;
                const float defaultStepValue = 600f;

                float step = defaultStepValue * Time.deltaTime;

                float curDirectionMove = Mathf.Abs(movedInDirection);
                float calcMove = distanceShare * Mathf.Abs(posDifference);
                // Move is 0.3 of the gap, capped by the distance already covered in this
                // direction. Below 30, the step ramps up from 10% with the square root while
                // accelerating, and falls off with the square near the target. Gaps over 200
                // double the step. At 60 fps a fresh drag starts at 600/60 × 0.1 = 1 unit per
                // frame. Example: a gap of 50 after 100 units moved gives move 15, k 0.5, and step
                // × 0.25.
                float move = Mathf.Min(calcMove, curDirectionMove);

                const float normalMovementZone = 30f;
                if (move < normalMovementZone)
                {
                    float k = move / normalMovementZone;
                    if (curDirectionMove < calcMove)
                    {
                        step *= 0.1f + 0.9f * Mathf.Sqrt(k);
                    }
                    else
                    {
                        step *= k * k;
                    }
                }
                else if (calcMove > 200f * distanceShare)
                {
                    step *= 2f;
                }
                posDifference = Mathf.Clamp(posDifference, -step, step);

				Base.Root.Translate(0, posDifference, 0);

                // A near-still frame ends an active turn and returns to idle, and a reversal also
                // ends the turn. Motion in the same direction accumulates; otherwise both tallies
                // restart from this frame's move.
                if (Mathf.Abs(posDifference) < 0.03f && endAnimation != null)
                {
                    EndAnimation();
                    Base.PlayCrossFade("idle");
                }
                else if (posDifference * movedInDirection < 0f && endAnimation != null)
                {
                    EndAnimation();
                }
                else if (movedInDirection * posDifference > 0f)
                {
                    movedInDirection += posDifference;
                    movedSinceIdle += posDifference;
                }
                else
                {
                    movedInDirection = posDifference;
                    movedSinceIdle = posDifference;
                }

                // More than 5 units in one direction starts the matching turn clip. Setting
                // endAnimation blocks another turn until it is cleared.
                if (movedSinceIdle > 5 && endAnimation == null)
                {
                    Base.PlayCrossFade("turn_left");
                    endAnimation = "turn_left_end";
                }

                if (movedSinceIdle < -5 && endAnimation == null)
                {
                    Base.PlayCrossFade("turn_right");
                    endAnimation = "turn_right_end";
                }

                // The move sound plays once per turn; EndAnimation and lifting the finger re-arm it.
                if (Mathf.Abs(movedSinceIdle) > 10 && moveSoundPlayed == false)
                {
                    AudioManager.PlayRandomShot(moveSounds, SoundGroup.None, 1.0f);
                    moveSoundPlayed = true;
                }
            }
        };

        joystick.FingerLiftedEvent += delegate(out float lastPosition)
        {
            movedInDirection = 0f;
            movedSinceIdle = 0f;
            moveSoundPlayed = false;
            // Reports the base height normalized to ±1 (divided by maxMoves, which is 1), so y =
            // H/4 gives 0.5. It is set before the pause check because an out parameter must be
            // assigned on every path.
            lastPosition = 2.0f * Base.Root.position.y / WorldRoot.H / maxMoves;
                
            if (isPaused)
                return;

            // The turn clip is finished here only when not paused; while paused, endAnimation is
            // left pending.
            if (endAnimation != null)
            {
                Base.PlayCrossFade(endAnimation);
                Base.PlayCrossFade("idle");

                endAnimation = null;
            }
        };

        GameMenu.instance.powers.SetActive(false);

        base.Awake();

        // Level is BaseGameManager.level cast with "as", so the spawner receives null if that
        // level is not a MovementLevel.
        Spawn.level = Level;

        if (isTutorial)
        {
            // In tutorial runs, the first rocks are highlighted as they spawn; otherwise the
            // highlight camera is removed.
            spawn.onEnemySpawn += RockHighlight;
        }
        else
        {
            Destroy(GameMenu.instance.highlightCamera.gameObject);
        }
    }

    string endAnimation = null;
    /// <summary>
    /// Plays the stored end clip and clears the turn state. movedInDirection is kept, so the
    /// direction tally carries on.
    /// </summary>
    void EndAnimation() 
    {
        Base.PlayCrossFade(endAnimation);

        endAnimation = null;
        movedSinceIdle = 0f;
        moveSoundPlayed = false;
    }

    public override void OnAllPrepared()
    {
        base.OnAllPrepared();

        // Spreads crystal drops over the ice rocks: 4 ice rocks give a default rate of 0.05.
        BonusGenerator.ChangeDefaultRate(DropType.Crystals, 0.2f / Spawn.IceRockCount);

        if (isTutorial)
        {
            StartCoroutine(ShowTutorial());
        }
    }

    protected override void OnStartWave(Wave wave)
    {
        // In the tutorial, the first wave start (the tutorial wave MovementSpawn puts first) only
        // advances currentWave and skips base.OnStartWave.
        if (isTutorial && currentWave == 0)
        {
            currentWave++;
        }
        else
        {
            base.OnStartWave(wave);
        }
        
    }

    protected override void StopAll()
    {
        base.StopAll();

        movementTransforms.Clear();
    }

    protected override void OnAllEnemiesDead()
    {
        base.OnAllEnemiesDead();

        (fire as MovementFireSystem).ForwardDirection();
        isWinMove = true;
        movementTransforms.Add(Base.Root);
    }

    protected override void OnLevelFinished()
    {
        base.OnLevelFinished();

        Analytics.Receive("Movements:VictoryBonus", Level.ShortPrefix, victoryInfo.bonus);
        victoryInfo.FlagAsMovement();
        victoryInfo.elixirTotal = Spawn.IceRockCount;
    }

    public override void LeaveLevel(bool isVictory)
    {
        Analytics.Receive("Movements:Drop", Level.ShortPrefix, BonusGenerator.gathered);
        base.LeaveLevel(isVictory);
    }
    
    public static bool IsPaused
    {
        get { return Instance.isPaused; }
    }

    public static float PauseTime
    {
        get { return Instance.pauseChangeTime; }
    }

    public static void SwitchMovement(bool pause)
    {
        // The time of the last switch is read by MovementSpawn.SpawnWait to replay delay time lost
        // to a pause.
        Instance.pauseChangeTime = Time.time;
        Instance.isPaused = pause;
    }

    protected override exSprite LoadBackground()
    {
        // Tiles cover 1.5 times the scroll length, plus 10. Example: Duration 60, speed 100 and W
        // 1000 give 9 + 10 = 19 tiles.
        int tileCount = Mathf.RoundToInt(Level.Duration * Level.speed / WorldRoot.W * 1.5f) + 10;

        var sprite = base.LoadBackground();
        sprite.width *= tileCount;
        // The centre is placed at width/2 − W/2, so the widened sprite's left edge sits at −W/2,
        // and the texture repeats once per tile.
        sprite.transform.position = new Vector3(sprite.width / 2 - WorldRoot.W / 2, 0, 50);
        sprite.GetComponent<Renderer>().material.mainTextureScale = new Vector2(tileCount, 1);
        
        return sprite;
    }

    bool isWinMove = false;

    private void Update()
    {
        // While paused, nothing scrolls and distance stays put, which holds LevelProgress still.
        if (isPaused)
            return;

        float move = Level.speed * Time.deltaTime;
        if (isWinMove)
        {
            move *= 2;
        }
        distance += move;

        foreach (var trans in movementTransforms)
        {
            // Each transform moves along its own local x axis.
            trans.Translate(move, 0f, 0f, Space.Self);
        }
    }

    IEnumerator ShowTutorial()
    {
        // godMod stays set for the whole tutorial and is cleared after the last block.
        Base.instance.godMod = true;

        int index = 0;
        foreach (var block in blocks)
        {
            index++;
            yield return new WaitForSeconds(block.delay);
            tutorialMainCameraEffect.enabled = true;
            block.section.SetActive(true);

            // The third block follows the first ice rock and later blocks follow the first hard
            // rock; the first two blocks follow nothing.
            Enemy currentRock = index == 3 ? firstIceRock : firstHardRock;
            if (index > 2)
                block.section.AddComponent<UIFollowTarget>().InitStatic(currentRock.transform, new Vector2(-290, 0));

            yield return StartCoroutine(TimeManager.ChangeTimeSlowly(0.01f, 0.6f));
            if (block.showTime > 0)
            {
                // Measured in real time, because the time scale has just been slowed.
                float endTime = Time.realtimeSinceStartup + block.showTime;
                while (Time.realtimeSinceStartup < endTime)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            // The first two blocks wait for a player action; later blocks move the followed rock
            // back to the Enemy layer.
            if (index < 3)
                yield return StartCoroutine("WaitForTutorialAction");
            else
                NGUITools.SetLayer(currentRock.gameObject, LayerMask.NameToLayer("Enemy"));

            tutorialMainCameraEffect.enabled = false;
            block.section.SetActive(false);
            TimeManager.ResetTime();
        }

        Base.instance.godMod = false;

        spawn.onEnemySpawn -= RockHighlight;

        // Saved in PlayerPrefs, so later runs skip the tutorial.
        TutorialCompleted = true;
    }

    Enemy firstIceRock;
    Enemy firstHardRock;

    void RockHighlight(Enemy enemy)
    {
        // Only the first ice rock and the first hard rock are highlighted, and later ones of those
        // types are left alone. Any other type is always highlighted.
        if (enemy.type == MobType.IceRock)
        {
            if (firstIceRock == null)
                firstIceRock = enemy;
            else
                return;
        }

        if (enemy.type == MobType.HardRock)
        {
            if (firstHardRock == null)
                firstHardRock = enemy;
            else
                return;
        }

        NGUITools.SetLayer(enemy.gameObject, LayerMask.NameToLayer("Highlight"));
    }

    protected static bool TutorialCompleted
    {
        get
        {
            return PlayerPrefs.GetInt("MovementTutorial", 0) != 0;
        }

        set
        {
            PlayerPrefs.SetInt("MovementTutorial", value ? 1 : 0);
        }
    }

    public static bool isTutorial
    {
        get
        {
            // True only when a MovementGameManager exists and the PlayerPrefs flag is still 0.
            return Instance != null && !TutorialCompleted;
        }
    }
}
