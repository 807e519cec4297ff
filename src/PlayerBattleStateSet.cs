/// <summary>
/// How long the player has spent in each battle state (crouching, standing idle, firing, aiming a
/// grenade or a rocket), as RoleController's time recorders measure it.
/// </summary>
public struct PlayerBattleStateSet
{
    public float crouchTime;
    public float standIdleTime;
    public float fireTime;
    public float grenadeAimTime;
    public float rpgAimTime;
}
