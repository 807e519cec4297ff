/// <summary>
/// The honor currency (won in PVP, spent in the honor shop), kept in the save.
/// </summary>
public class CurrencyManager
{
    private static CurrencyManager m_instance;

    private int m_honor;

    public static CurrencyManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new CurrencyManager();
            }
            return m_instance;
        }
    }

    public void Init()
    {
        m_honor = (int)(float)SaveManager.Instance.GetHonor();
    }

    public int GetHonorNum()
    {
        return m_honor;
    }

    /// <summary>
    /// Adds (negative: spends) honor; source is the reason the analytics report carries.
    /// </summary>
    public void AddHonor(int num, int source)
    {
        m_honor += num;
        if (m_honor < 0)
        {
            m_honor = 0;
        }
        SaveManager.Instance.SaveHonor(m_honor);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }
}
