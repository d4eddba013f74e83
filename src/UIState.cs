/// <summary>
/// Game UI states, from gamePlay through to levelFail.
/// </summary>
public enum UIState
{
    gamePlay,
    pause,
    resume,
    rateUS,
    levelCompleteVideoPanel,
    rewardedVideo,
    levelComplete,
    levelFail
}
