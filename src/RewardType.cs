public enum RewardType
{
    Once,
    EveryDays
}
