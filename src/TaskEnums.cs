// Kinds of mission task (TaskMeta.Type).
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

// Kinds of mission reward (RewardMeta.Type); no kind is named by the scripts.
public enum Reward_Type
{
}

// The screen a task row is built for: briefing, in-game list or results.
public enum TaskUIType
{
    GameStart,
    InGame,
    GameOver
}
