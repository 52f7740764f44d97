/// <summary>
/// How the player moves to a cover point (CoverInfo.moveBehavior; PlayerCoverManager's move speeds).
/// </summary>
public enum MoveBehavior
{
    Normal,
    Medium,
    Fast
}

/// <summary>
/// What the player does on reaching a cover point (CoverInfo.enterType).
/// </summary>
public enum EnterType
{
    Normal,
    Cover
}

/// <summary>
/// How the player leaves a cover point (CoverInfo.exitType).
/// </summary>
public enum ExitType
{
    Normal,
    Vault
}
