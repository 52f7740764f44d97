/*
 * Serializable records: a reward with a name, type and amount, and a task with progress counters,
 * XP, and done and fail flags that the task UI reads and updates.
 */
using UnityEngine;

[System.Serializable]
public class RewardMeta
{
    public string Name;
    public Reward_Type Type;
    public int Amount;
}
[System.Serializable]
public class TaskMeta
{
    public string Name;
    public Task_Type Type;
    public string Message;
    public int CurrentProgress;
    public int TotalProgress;
    public int XP;
    public bool IsDone;
    public bool IsFail;


}
