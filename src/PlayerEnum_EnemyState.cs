// AI state of an enemy, written to its behaviour tree variable m_aiState (0 is the reset state; 1, 3, 7, 11, 12
// are set as plain numbers by BehaviorUtil; dead is one the trees never set themselves).
public enum PlayerEnum_EnemyState
{
    NONAI_DEAD = 10,
}
