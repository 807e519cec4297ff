/// <summary>
/// Plain record for one lottery slot: its display sprites, name, weight and reward ids.
/// </summary>
public class LotteryData
{
    public string ID;
    public string PicName;
    public string FrameName;
    public string NickName;
    public float Weight;
    public bool FinalReward;
    public string RewardID;
    public string SpareRewardID;
}
