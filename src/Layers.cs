/// <summary>
/// Physics layers of the game (Unity user layers from 8) and the hit masks built from them.
/// Police is the player's own side; Enemy, Partner (allied soldiers) and People (bystanders,
/// hostages) are the AI characters; Crate, Sand and DropDown are scenery with their own hit
/// effects; Default (0) is the rest of the world.
/// </summary>
public static class Layers
{
    public const int Default = 0;
    public const int Enemy = 8;
    public const int Police = 9;
    public const int Partner = 10;
    public const int People = 11;
    public const int Crate = 12;
    public const int Sand = 13;
    public const int DropDown = 14;
    public const int Vehicle = 15;

    public static class Mask
    {
        private const int Scenery = (1 << Default) | (1 << Crate) | (1 << Sand) | (1 << DropDown);

        /// <summary>What the player's auto aim looks for: characters, stopped by scenery.</summary>
        public const int AutoAim = Scenery | (1 << Enemy) | (1 << People) | (1 << Partner);

        /// <summary>What a player's bullet can hit.</summary>
        public const int PlayerBlockers = Scenery | (1 << Enemy) | (1 << People) | (1 << Partner);

        /// <summary>What an enemy's bullet can hit.</summary>
        public const int EnemyBlockers = Scenery | (1 << Police) | (1 << Vehicle) | (1 << Partner) | (1 << People);

        /// <summary>What any bullet can hit in PVP, where both sides are players.</summary>
        public const int BulletBlockers = Scenery | (1 << Police) | (1 << Vehicle) | (1 << Enemy) | (1 << Partner) | (1 << People);

        /// <summary>What a melee attack on the player's side can reach.</summary>
        public const int Players = (1 << Police) | (1 << Vehicle) | (1 << Partner);
    }
}
