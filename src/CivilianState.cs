/// <summary>
/// States of a civilian (CivilianAIManager.currentState).
/// </summary>
public enum CivilianState
{
    IDLE,
    WALK,
    RUN,
    Die
}
