/// <summary>
/// Lists two AI kinds: patrol and stationaryAttack.
/// </summary>
public enum AIType
{
    patrol,
    stationaryAttack
}
