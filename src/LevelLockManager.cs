/// <summary>
/// Interfaces that open as the adventure advances: row btnId_indexN of the level_lock table
/// gives in alwaysCondition1 the level that must be reached first (as ButtonUnblock reads it).
/// </summary>
public class LevelLockManager
{
    private static LevelLockManager m_instance;

    public static int btnId_index2 = 2;
    public static int btnId_index4 = 4;
    public static int btnId_index7 = 7;
    public static int btnId_index11 = 11;

    public static LevelLockManager Instance()
    {
        if (m_instance == null)
        {
            m_instance = new LevelLockManager();
        }
        return m_instance;
    }

    public bool GetInterfaceIsLock(int interfaceId)
    {
        if (!GuideSystem.m_isOpen)
        {
            return false;
        }
        int needLevel = level_lock.Instance().getIntById(interfaceId.ToString(), "alwaysCondition1");
        return SaveManager.Instance.getGeneralMaxLevel() < needLevel;
    }
}
