/// <summary>
/// Brings the player's gold and diamonds in memory in line with the save when the main menu
/// opens.
/// </summary>
public class WealthChange
{
    public static void UpdateData()
    {
        GameDefine.P_PlayerInfo saved = SaveManager.Instance.LoadPlayerInfo();
        PlayerDataManager player = PlayerDataManager.GetInstance();
        player.P_playerinfo.m_GoldMoney = saved.m_GoldMoney;
        player.P_playerinfo.m_Diamonds = saved.m_Diamonds;
    }
}
