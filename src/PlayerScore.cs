/*
 * Keeps the round's score as a running total plus one slot per SCORETYPE. AddScore updates both
 * and raises OnScoreChange. Reset zeroes them and raises (0, 0) so listeners can clear their
 * display.
 */
using System;

/// <summary>
/// The round's score, in total and per SCORETYPE.
/// </summary>
public class PlayerScore
{
    /// <summary>
    /// Raised with (total, added).
    /// </summary>
    public event Action<int, int> OnScoreChange;

    /// <summary>
    /// One slot per SCORETYPE value cast to int; a type whose value is 6 or more throws
    /// IndexOutOfRangeException.
    /// </summary>
    readonly int[] scores = new int[6];

    public int TotalScore { get; private set; }
    public int DamageScore { get { return scores[(int)SCORETYPE.DAMAGE]; } }
    public int BreakScore { get { return scores[(int)SCORETYPE.BREAK]; } }
    public int AirScore { get { return scores[(int)SCORETYPE.AIR]; } }
    public int TearScore { get { return scores[(int)SCORETYPE.TEAR]; } }
    public int FlipScore { get { return scores[(int)SCORETYPE.FLIP]; } }
    public int VehicleScore { get { return scores[(int)SCORETYPE.VEHICLE]; } }

    public void AddScore(int score, SCORETYPE type)
    {
        // A negative score is added as is, lowering both the total and the type slot.
        TotalScore += score;
        scores[(int)type] += score;
        if (OnScoreChange != null)
        {
            OnScoreChange(TotalScore, score);
        }
    }

    public void Reset()
    {
        TotalScore = 0;
        Array.Clear(scores, 0, scores.Length);
        if (OnScoreChange != null)
        {
            OnScoreChange(0, 0);
        }
    }
}
