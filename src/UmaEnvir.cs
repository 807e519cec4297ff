/// <summary>
/// Reasons for resources given to the player, reported with each gain (as numbers, the same
/// scale as the plain source numbers of AddObjectManager).
/// </summary>
public class UmaEnvir
{
    public enum UmaResourceDecType
    {
        ActiveReward = 80,
    }
}
