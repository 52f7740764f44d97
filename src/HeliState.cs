// Stages of a helicopter drop (HeliManager).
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
