/// <summary>
/// State of the recharge activity: money paid (whole yuan) while it runs and whether it is open
/// (1). Kept by MoneyActivitySave.
/// </summary>
public class MoneyActivityChange
{
    public static int m_rmb;
    public static int m_isOpenMoney;
}
