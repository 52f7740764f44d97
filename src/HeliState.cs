/// <summary>
/// Stages of a helicopter drop (HeliManager).
/// </summary>
public enum HeliState
{
    Start,
    Flying,
    Landing,
    StartSpawn,
    EndSpawn,
    TakeOff,
    EndPoint
}
