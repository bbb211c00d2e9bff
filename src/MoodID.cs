/// <summary>
/// A traveller's mood; Neutral is the mood of a new traveller.
/// </summary>
public enum MoodID
{
    Neutral = 0,
    Happy,
    Sad,
}
