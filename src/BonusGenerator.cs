/*
 * Rolls loot for an enemy. Generate tests each default drop type against its probability, using
 * the enemy's custom rate where one exists and raising it during happy hours. Drop turns each hit
 * into spawned objects. DropItem places a drop, throws it along a curved tween and attaches a take
 * handler that grants the reward and plays a fade-out; elixirs are only placed. A z offset grows
 * with each drop so that overlapping drops and their messages stay apart. AddResources credits
 * both the account and the running total in gathered.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// One chance per roll, compared with Random.value in 0..1: a probability of 1 or more always
/// drops, and 0 or less never does.
/// </summary>
[Serializable]
public class BaseDropRate
{
    public DropType type;
    public float probability;

    public BaseDropRate(DropType type, float probability)
    {
        this.type = type;
        this.probability = probability;
    }
}

[Serializable]
public class DropRate : BaseDropRate
{
    /// <summary>
    /// Only defaultRates entries supply prefabs, because custom rates on an enemy contribute their
    /// probability alone.
    /// </summary>
    public GameObject prefab;

    public DropRate(DropType type, float probability) : base(type, probability)
    {
    }
}

public class BonusGenerator : MonoBehaviour
{
    const float rightMargin = 20.0f;
    const float slowDownRate = 0.5f;
    private const float textOffset = 15;

    /// <summary>
    /// Set in Awake; CollectAll and ChangeDefaultRate go through it, so they need a generator that
    /// has already awoken.
    /// </summary>
    public static BonusGenerator instance;

    public DropRate[] defaultRates;

    /// <summary>
    /// Sum of every cash reward granted through AddResources, kept alongside the account balance.
    /// </summary>
    public static Cash gathered;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Fires every drop under the generator; Drop.Take ignores drops that are already taken.
    /// </summary>
    public static void CollectAll()
    {
        var drops = instance.GetComponentsInChildren<Drop>();
        foreach (var drop in drops)
            drop.Take();
    }

    public static void ChangeDefaultRate(DropType type, float newRate)
    {
        SetRate(instance.defaultRates, type, newRate);
    }

    public void Generate(Enemy enemy)
    {
        float bonusZ = 0f;

        foreach (var dropRate in defaultRates)
        {
            var rate = dropRate.probability;
            // The first custom entry with a matching type replaces the default probability.
            foreach (var customRate in enemy.customRates)
            {
                if (dropRate.type == customRate.type)
                {
                    rate = customRate.probability;
                    break;
                }
            }

            // Applied after the override, so a rate of 0.4 becomes 0.6.
            if (Base.IsActive(PowerUp.HappyHours))
                rate *= 1.5f;

            if (UnityEngine.Random.value < rate)
            {
                // The offset is raised before each drop type is placed, so the first drop sits at
                // 0.001.
                bonusZ += 0.001f;
                Drop(dropRate.type, dropRate.prefab, enemy, ref bonusZ);
            }
        }
    }

    private void Drop(DropType type, GameObject prefab, Enemy enemy, ref float bonusZ)
    {
        switch (type)
        {
            case DropType.Coins:
                // The level's drop factor times the enemy's gold, randomised and rounded, then
                // doubled if double coins is active.
                var goldTotal = Mathf.RoundToInt(Util.RandomByPercent(BaseGameManager.level.drop * enemy.Gold));
                goldTotal *= AccountState.IsDoubleCoinsActive ? 2 : 1;

                int goldLeft = goldTotal;

                int partCount;
                // Random.Range with ints excludes its upper bound: corporals split into 2–3 parts,
                // bosses into 6–9 and the rest into 1–3.
                switch (EnumHelper.GetClass(enemy.type))
                {
                    case MobClass.Capral:
                        partCount = UnityEngine.Random.Range(2,4);
                        break;
                    case MobClass.Boss:
                        partCount = UnityEngine.Random.Range(6,10);
                        break;
                    default:
                        partCount = UnityEngine.Random.Range(1,4);
                        break;
                }
                
                for (int i = 0; i < partCount; i++)
                {
                    // Each part is about total/parts, plus or minus 25%, capped at what is left;
                    // empty parts are skipped.
                    int goldPart = Mathf.Min(goldLeft, 
                        Mathf.RoundToInt(Util.RandomByPercent(goldTotal * 1f / partCount, 0.25f)));
                            
                    if (i == partCount - 1)
                    {
                        // the last drop includes the remainder
                        goldPart = goldLeft;
                    }

                    if (goldPart == 0)
                        continue;

                    // Example: 10 gold in 3 parts draws about 3.33 per part; draws of 3 and 4
                    // leave 3 for the last part. If early parts use everything, the later ones
                    // come out 0 and are skipped.
                    goldLeft -= goldPart;

                    // goldPart is declared inside the loop, so each handler keeps its own amount.
                    DropItem(enemy, prefab, string.Format("+{0}", goldPart), Color.yellow, bonusZ,
                        (drop) => AddResources(new Cash(goldPart, 0)));

                    if (i != partCount - 1)
                        // there is no need to increment counter for the last transparent drops because we don't want transparent drops overlap one on the other
                        bonusZ += 0.001f;
                }
                break;
            case DropType.Crystals:
                DropItem(enemy, prefab, "+1", new Color(0.66f, .24f, 0.18f), bonusZ,
                    (drop) => AddResources(new Cash(0, 1)));
                break;
            case DropType.Bonus_Health:
                DropItem(enemy, prefab, "Immortality!", Color.red, bonusZ, (drop) =>
                {
                    // Invulnerability starts when the drop is taken, and Exec.Do is scheduled to
                    // turn it off after 3.0.
                    Base.instance.godMod = true;
                    Exec.Do(3.0f, () => Base.instance.godMod = false);
                });
                break;
            case DropType.Bonus_Mana:
                // The amount is fixed when the drop is made, not when it is taken: a max mana of
                // 100 gives +25.
                int mana = Mathf.RoundToInt(Base.instance.maxMana * 0.25f);
                DropItem(enemy, prefab, "+" + mana + " mana", Color.blue, bonusZ, (drop) => Base.instance.mana += mana);
                break;
            case DropType.Bonus_Time:
                DropItem(enemy, prefab, "Time Slow", Color.black, bonusZ, (drop) =>
                {
                    // Halves the time rate; Exec.Do resets it after 10.
                    TimeManager.ChangeTime(slowDownRate);
                    Exec.Do(10, () => TimeManager.ResetTime());
                });
                break;
            case DropType.Elixir:
                // Elixirs go on their own layer with no throw and no handler here; the Elixir
                // class handles its own take and expiry.
                PlaceDrop(gameObject, prefab, enemy, WorldRoot.elixirLayer + bonusZ);
                break;
            default:
                Debug.LogError("Unknown drop: " + type);
                break;
        }
    }

    /// <summary>
    /// If the throw has nowhere valid to land, the drop is destroyed at once and its reward is
    /// never granted.
    /// </summary>
    void DropItem(Enemy enemy, GameObject prefab, string message, Color color, float bonusZ, OnTake onTake)
    {
        Drop drop = PlaceDrop(gameObject, prefab, enemy, WorldRoot.dropLayer + bonusZ);

        bool isBoss = EnumHelper.GetClass(enemy.type) == MobClass.Boss;
        if (!ThrowDrop(drop, isBoss))
        {
            Destroy(drop.gameObject);
            return;
        }

        // Drop.Update, which handles touch pickup and lifetime, runs only while the component is
        // enabled; it is switched on 0.2 after placement.
        Exec.Do(0.2f, () => { drop.enabled = true; });
        // The reward runs before the animation, and both use the captured drop.
        drop.onTake += (Drop myDrop) =>
        {
            onTake(drop);
            TakeAnimation(drop, message, color, bonusZ);
        };
    }

    /// <summary>
    /// The drop rises 250, shrinks and fades over 1.5 and is then destroyed. Its message is lifted
    /// by the drop's z index times textOffset: a bonusZ of 0.003 gives z 3 and an offset of 45.
    /// </summary>
    private void TakeAnimation(Drop drop, string message, Color color, float bonusZ)
    {
        // Stops any throw tween still running so it does not fight the rise.
        LeanTween.cancel(drop.gameObject);
        LeanTween.moveY(drop.gameObject, drop.cachedTransform.position.y + 250, 1.5f)
            .setEase(LeanTweenType.easeOutQuart);
        LeanTween.scale(drop.gameObject, new Vector3(0.3f, 0.3f), 1.5f);

        Color startColor = drop.sprite.color;
        Exec.DoParam(0.0f, 1.5f, (float t) =>
        {
            drop.sprite.color = Util.SetAlpha(startColor, (1 - t));
        });

        Destroy(drop.gameObject, 1.5f);
        int z = Mathf.RoundToInt(1000f * bonusZ);

        HUDRoot.ShowMessage(message, color, drop.transform, 0, z * textOffset);
    }

    /// <summary>
    /// Bosses throw up to 300 over 1.7 and other enemies 80 over 0.7. The vertical shift is up to
    /// half the distance either way, clipped to the world's top and bottom. Returns false when no
    /// landing spot fits.
    /// </summary>
    private static bool ThrowDrop(Drop drop, bool isBoss)
    {
        var dropPosition = drop.gameObject.transform.localPosition;
        var totalDistance = isBoss ? 300.0f : 80.0f;
        var throwDuration = isBoss ? 1.7f : 0.7f;

        var rangeY = new Range(
            Mathf.Max(-0.5f * totalDistance, WorldRoot.Bottom - dropPosition.y),
            Mathf.Min(0.5f * totalDistance, WorldRoot.Top - dropPosition.y)
        );
        if (!rangeY.IsValid)
        {
            Debug.LogWarning(string.Format("Vertical throw range for drop item has zero length. Drop position: {0}.", dropPosition));
            return false;
        }
        
        Vector3 shift;
        // Movement drops land ahead, at the full distance ±3%, with no horizontal clamp.
        if (drop is MovementDrop)
        {
            shift = new Vector3(Util.RandomByPercent(totalDistance, 0.03f), rangeY.Random);
        }
        else
        {
            // Otherwise the drop lands 94-100% of the distance to the left or right, clamped to
            // the screen; the ship's width is kept clear on the left.
            var rangeX0 = new Range(
                Mathf.Max(-1.0f * totalDistance, WorldRoot.Left + WorldRoot.BW - dropPosition.x),
                Mathf.Min(-0.94f * totalDistance, WorldRoot.Right - dropPosition.x - rightMargin)
            );
            var rangeX1 = new Range(
                Mathf.Max(0.94f * totalDistance, WorldRoot.Left + WorldRoot.BW - dropPosition.x),
                Mathf.Min(1.0f * totalDistance, WorldRoot.Right - dropPosition.x - rightMargin)
            );
            // Near the right edge the right-hand range becomes empty and only the left one is
            // used; when neither range fits, the throw is refused.
            if (!rangeX0.IsValid && !rangeX1.IsValid)
            {
                Debug.LogWarning(string.Format("Both horizontal throw ranges for drop item have zero length. Drop position: {0}.", dropPosition));
                return false;
            }
            // When both ranges are valid, neither check above assigns one, so a coin flip picks
            // the side.
            Range rangeX = null;
            if (!rangeX0.IsValid)
                rangeX = rangeX1;
            if (!rangeX1.IsValid)
                rangeX = rangeX0;
            
            if (rangeX == null)
                rangeX = UnityEngine.Random.value > 0.5f ? rangeX0 : rangeX1;

            shift = new Vector3(rangeX.Random, rangeY.Random);
        }
        var start = drop.transform.localPosition;

        // These are the start, two control points and the end of the tween path. The controls are
        // lifted by 0.6 times the horizontal distance and pulled 12 along -z so the drop arcs. For
        // a shift of (80, 0), they sit at (24, 48, -12) and (56, 48, -12).
        var points = new Vector3[]
        {
            start,
            start + shift * 0.3f + new Vector3(shift.y,  Mathf.Abs(shift.x), -20f) * 0.6f,
            start + shift * 0.7f + new Vector3(shift.y,  Mathf.Abs(shift.x), -20f) * 0.6f,
            start + shift
        };

        LeanTween.move(drop.gameObject, points, throwDuration).setEase(LeanTweenType.easeOutQuart);
        return true;
    }

    /// <summary>
    /// Spawns the drop as a child of the generator at the enemy's position, with z replaced by the
    /// layer plus the offset.
    /// </summary>
    static Drop PlaceDrop(GameObject gameObject, GameObject dropPrefab, Enemy enemy, float z)
    {
        GameObject dropObject = NGUITools.AddChild(gameObject, dropPrefab);
        Drop drop = dropObject.GetComponent<Drop>();
        dropObject.transform.position = enemy.transform.position + new Vector3(0, 0, z);
        return drop;
    }

    /// <summary>
    /// Returns the first matching entry's probability, or defaultRate when no entry matches.
    /// </summary>
    public static float GetRate(BaseDropRate[] rates, DropType type, float defaultRate)
    {
        foreach (BaseDropRate dropRate in rates)
        {
            if (dropRate.type == type)
                return dropRate.probability;
        }
        return defaultRate;
    }

    /// <summary>
    /// Updates every entry of the type, not just the first.
    /// </summary>
    public static void SetRate(BaseDropRate[] rates, DropType type, float newRate)
    {
        foreach (BaseDropRate dropRate in rates)
        {
            if (dropRate.type == type)
                dropRate.probability = newRate;
        }
    }

    static void AddResources(Cash bonus)
    {
        AccountState.Cash += bonus;
        gathered += bonus;

        GameMenu.UpdateResources(bonus);
    }
}
