using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// An item picked up in battle and how many of it so far.
/// </summary>
public class DropItem
{
    public int itemId;
    public ObscuredInt itemCount;
}
