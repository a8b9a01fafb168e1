namespace DeepJump
{
    /// <summary>
    /// What a daily reward day grants: coins or a skin.
    /// </summary>
    public enum RewardType
    {
        coin,
        skin
    }
}
