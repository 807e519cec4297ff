// How RewardManager.ShowReward shows a reward: shown and given, shown only, or shown with the phone form.
public enum EN_REWARDSHOW
{
    e_ShowAndGet,
    e_ShowNoGet,
    e_ShowPhone,
}
