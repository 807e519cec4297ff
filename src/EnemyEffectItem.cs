/// <summary>
/// An effect that can be shown on an enemy or boss: its key and its prefab path.
/// </summary>
public class EnemyEffectItem
{
    public string Id { get; set; }
    public string Path { get; set; }
}
