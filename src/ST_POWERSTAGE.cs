/// <summary>
/// An endless-mode stage award: reached at wave m_wave, state as EN_AWARDSTATE.
/// </summary>
public struct ST_POWERSTAGE
{
    public int m_id;
    public int m_wave;
    public int m_rewardID;
    public string m_describe;
    public int m_state;
}
