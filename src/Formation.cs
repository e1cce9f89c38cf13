/*
 * Turns a formation shape, size and width into a list of spawn entries sorted by delay; each entry
 * pairs an enemy prefab with a start delay and a line offset. Size predicts how many entries a
 * shape yields, GetRandomType picks a shape with fixed weights, and SpawnFormation hands off to
 * the line builders below. The static lastLine carries state across calls so that consecutive
 * single spawns avoid repeating a line. Spacing comes from the prefab's Interval and from
 * GetHorizontalDelay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnInfo: IComparable<SpawnInfo> {
    public float line;
	public float delay;
    public Enemy prefab;
    	
	public SpawnInfo(Enemy prefab, float delay, float line) {
        this.prefab = prefab;
		this.delay = delay;
        this.line = line;
	}

    /// <summary>
    /// Orders by delay, earliest first; when delays are Mathf.Approximately equal, the higher line
    /// comes first.
    /// </summary>
    public int CompareTo(SpawnInfo other) {
        if(Mathf.Approximately(delay,other.delay))
            return -line.CompareTo(other.line);
        else
            return delay.CompareTo(other.delay);
    }
}

public class Formation : MonoBehaviour {
    public enum Type {
        Single,
        Wedge,
        VerticalLine,
        Slope,
        InvertedWedge,
        TwoColumns,
        Center,
        UpperColumn,
        LowerColumn
    }

    enum Part {
        Upper,
        Lower,
        Both
    }

    /// <summary>
    /// int.MaxValue means no line is excluded, since GetRandomLine never draws a value that large.
    /// </summary>
    static int lastLine = int.MaxValue;
    /// <summary>
    /// Per thickness row, Wedge, InvertedWedge and Slope yield a centre plus count on each side,
    /// VerticalLine and TwoColumns yield count per side, and single-column shapes yield count. For
    /// example, Wedge with count 2 and width 3 gives 5 × 3 = 15.
    /// </summary>
    public static int Size(Type type, int count, int width) {
        switch(type) {
            case Type.Single: case Type.Center:
                return 1;
            case Type.Wedge: case Type.Slope: case Type.InvertedWedge:
                return (2 * count + 1) * width;
            case Type.VerticalLine: case Type.TwoColumns:
                return 2 * count * width;
            case Type.UpperColumn: case Type.LowerColumn:
                return count * width;
            default:                                            //single
                return 1;                                       
        }
    }
    
    public static Type GetRandomType() {
        // The weights are Single 28%, Center 12%, Wedge and InvertedWedge 7.5% each, Slope 15%,
        // VerticalLine 15%, TwoColumns 10%, and UpperColumn and LowerColumn 2.5% each; orientation
        // only splits a band between its two shapes.
        var probability = UnityEngine.Random.value;
        var orientation = UnityEngine.Random.value;
        if(probability < .4f)
            return orientation < 0.3f ? Type.Center : Type.Single;
        if(probability < .55f) 
            return orientation < 0.5f ? Type.Wedge : Type.InvertedWedge;
        if(probability < .7f)
            return Type.Slope;

        if(probability < .85f)
            return Type.VerticalLine;
        if(probability < .95f)
            return Type.TwoColumns;
        
        return orientation < 0.5f ? Type.UpperColumn : Type.LowerColumn;
    }
    
    public static List<SpawnInfo> SpawnFormation(Enemy prefab, Type formationType, int count, int width) {
        List<SpawnInfo> formation = null;
        switch(formationType) {
            case Type.Single: case Type.Center:
                formation = new List<SpawnInfo>();
                formation.Add(new SpawnInfo(prefab, 0, formationType == Type.Center ? 0 : GetRandomLine(prefab)));
                break;
            // Shape names and builder names cross over: the wedges use SpawnVerticalLine, while
            // VerticalLine and the column shapes use SpawnHorizontalLine.
            case Type.Wedge:
                formation = SpawnVerticalLine(prefab, count, width, false, Part.Both);
                break;
            case Type.VerticalLine:
                formation = SpawnHorizontalLine(prefab, count, width, false, Part.Both);
                break;
            case Type.Slope:
                formation = SpawnSlopeLine(prefab, count, width);
                break;
            case Type.InvertedWedge:
                formation = SpawnVerticalLine(prefab, count, width, true, Part.Both);
                break;
            case Type.TwoColumns:
                formation = SpawnHorizontalLine(prefab, count, width, true, Part.Both);
                break;
            case Type.UpperColumn:
                formation = SpawnHorizontalLine(prefab, count, width, true, Part.Upper);
                break;
            case Type.LowerColumn:
                formation = SpawnHorizontalLine(prefab, count, width, true, Part.Lower);
                break;
        }

        if(formationType == Type.Center)
            lastLine = 0;
        else if(formationType != Type.Single)
            lastLine = int.MaxValue;
        
        // Sorting with SpawnInfo.CompareTo puts the entries in spawn order.
        formation.Sort();
        return formation;
    }

    public static float GetRandomLine(Enemy prefab, float edgeLineProbability = .2f) {
        // Uses maxFormationCount lines per side, dropping the outermost one unless the edge roll
        // succeeds, and never fewer than 1; maxFormationCount 3 with a failed roll gives a
        // lineCount of 2.
        var lineCount = Mathf.Max(1, prefab.maxFormationCount - (Util.RandomRoll(edgeLineProbability) ? 0 : 1));
        var lineInterval = prefab.Interval;
        int resultLine;
        // Redraws until the index differs from the previous one; since lineCount is at least 1,
        // the range holds more than one value and the loop can end.
        do {
            resultLine = NGUITools.RandomRange(-lineCount, lineCount);
        } while(resultLine == lastLine);
        lastLine = resultLine;
        return resultLine * lineInterval;
    }

    static List<SpawnInfo> SpawnSlopeLine(Enemy prefab, int count, int thickness) {
        var slope = Util.Random(new[] { -1, 1 });
        count = Mathf.Min(count, prefab.maxFormationCount);
        var lineInterval = prefab.Interval;
        var delayInterval = 0.25f * GetHorizontalDelay(prefab);
        var thicknessInterval = GetHorizontalDelay(prefab);
        var formation = new List<SpawnInfo>();
        for(var t = 0; t < thickness; t++) {
            // Each thickness row starts one full horizontal delay after the previous row, and all
            // three builders do the same.
            var startDelay = t * thicknessInterval;
            for(var i = -count; i <= count; i++) {
                var modifiedIndex = i * slope;
                formation.Add(new SpawnInfo(prefab, startDelay + delayInterval * (modifiedIndex + count), lineInterval * i));
            }
        }
        return formation;
    }
    
    static List<SpawnInfo> SpawnVerticalLine(Enemy prefab, int count, int thickness, bool inverted, Part part) {
        count = Mathf.Min(count, prefab.maxFormationCount);
        var lineInterval = prefab.Interval;
        var delayInterval = 0.2f * GetHorizontalDelay(prefab);
        var thicknessInterval = GetHorizontalDelay(prefab);
        var formation = new List<SpawnInfo>();
        for(var t = 0; t < thickness; t++) {
            var startDelay = t * thicknessInterval;
            formation.Add(new SpawnInfo(prefab, startDelay + (inverted ? delayInterval * count : 0), 0));
            for(var i = 1; i <= count; i++) {
                if(part == Part.Upper || part == Part.Both)
                    formation.Add(new SpawnInfo(prefab, startDelay + delayInterval * (inverted ? count - i : i), lineInterval * i));
                if(part == Part.Lower || part == Part.Both)
                    formation.Add(new SpawnInfo(prefab, startDelay + delayInterval * (inverted ? count - i : i), -lineInterval * i));
            }
        }
        return formation;
    }
    
    /// <summary>
    /// All entries in a row share one delay. Normally lines sit at ±(Interval +
    /// Interval/(2·count+1))·(i+0.5), so Interval 1 with count 2 gives ±0.6 and ±1.8. Inverted
    /// fills from the outermost line inward: maxFormationCount 3 with count 2 gives ±3 and ±2
    /// intervals.
    /// </summary>
    static List<SpawnInfo> SpawnHorizontalLine(Enemy prefab, int count, int thickness, bool inverted, Part part) {
        count = Mathf.Min(count, prefab.maxFormationCount);
        var lineInterval = prefab.Interval;
        var thicknessInterval = GetHorizontalDelay(prefab);
        var lineOffset = inverted ? 0f : lineInterval / (2 * count + 1);
        var formation = new List<SpawnInfo>();
        for(var t = 0; t < thickness; t++) {
            var startDelay = t * thicknessInterval;
            for(var i = 0; i < count; i++) {
                if(part == Part.Upper || part == Part.Both)
                    formation.Add(new SpawnInfo(prefab, startDelay, (lineInterval + lineOffset) * (inverted ? prefab.maxFormationCount - i : i + 0.5f)));
                if(part == Part.Lower || part == Part.Both)
                    formation.Add(new SpawnInfo(prefab, startDelay, -(lineInterval + lineOffset) * (inverted ? prefab.maxFormationCount - i : i + 0.5f)));
            }
        }
        return formation;
    }
    
    /// <summary>
    /// Returns Width over Speed, the time an enemy needs to move its own width; IceRock and
    /// HardRock use a fixed 1 instead.
    /// </summary>
    static float GetHorizontalDelay(Enemy prefab) {
        switch(prefab.type) {
            case MobType.IceRock:
            case MobType.HardRock:
                return 1;
            default:
                return prefab.Width / prefab.Speed;
        }
    }
}
