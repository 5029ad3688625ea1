/// <summary>
/// Kinds of video reward; None, the default value 0, comes first.
/// </summary>
public enum VideoRewardType
{
    None,
    Skill,
    EndGame,
    OneMoreLife,
    FreeSpin
}
