// How the player moves to a cover point (CoverInfo.moveBehavior; PlayerCoverManager's move speeds).
public enum MoveBehavior
{
    Normal,
    Medium,
    Fast
}

// What the player does on reaching a cover point (CoverInfo.enterType).
public enum EnterType
{
    Normal,
    Cover
}

// How the player leaves a cover point (CoverInfo.exitType).
public enum ExitType
{
    Normal,
    Vault
}
