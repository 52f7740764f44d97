// States of a civilian (CivilianAIManager.currentState).
public enum CivilianState
{
    IDLE,
    WALK,
    RUN,
    Die
}
