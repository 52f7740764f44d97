/// <summary>
/// Kinds of mission task (TaskMeta.Type).
/// </summary>
public enum Task_Type
{
    AllKill,
    Headshot,
    MaxTime,
    MaxBullet,
    DestroyHeli,
    DestroyVehicle,
    DestroyTurret,
    InSingleShot,
    BombDifuse,
    BombPlant,
    HostageRescue,
    DontKillCivilian
}

/// <summary>
/// Kinds of mission reward (RewardMeta.Type); no kind is named by the scripts.
/// </summary>
public enum Reward_Type
{
}

/// <summary>
/// The screen a task row is built for: briefing, in-game list or results.
/// </summary>
public enum TaskUIType
{
    GameStart,
    InGame,
    GameOver
}
