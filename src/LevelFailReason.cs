/// <summary>
/// Reasons passed to Fail: healthDown, carReach and timeUp.
/// </summary>
public enum LevelFailReason
{
    healthDown,
    carReach,
    timeUp
}
