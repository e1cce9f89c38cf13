using System.Collections.Generic;

/// <summary>
/// Results of a finished level: kills, stars, collected and bonus cash, per-star bonuses, skills
/// opened and elixir taken out of the total. A starCount of -1 marks a movement level, which has no
/// stars.
/// </summary>
public class VictoryInfo
{
    public bool IsMovement { get { return starCount == MOVEMENT_STARS; } }
    const int MOVEMENT_STARS = -1;
    
    public int killed = 0;
    public int starCount = 0;

    public Cash bonus = new Cash();
    public Cash collected = new Cash();
    /// <summary>
    /// Three slots, which start null until filled.
    /// </summary>
    public Cash[] starBonus = new Cash[3];
    public List<Skill> openedSkills = new List<Skill>();

    public int elixirTaken = 0;
    public int elixirTotal = 0;

    public void FlagAsMovement()
    {
        starCount = MOVEMENT_STARS;
    }
}
