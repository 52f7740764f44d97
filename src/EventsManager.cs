/*
 * Static event hub: gameplay code calls the public methods on SharedInstance, and each method
 * raises its matching static event if anything subscribes. Subscribers attach to the static events
 * without an instance. SharedInstance holds whichever manager ran Awake last.
 */
using UnityEngine;

public class EventsManager : MonoBehaviour
{
    public delegate void CheckTime(float time);
    public static event CheckTime OnCheckTime;
    public delegate void FinishPoint();
    public static event FinishPoint OnFinishPoint;
    public delegate void Kill();
    public static event Kill HeadShotKill;
    public static event Kill NormalKill;
    public static event Kill CivilianKill;


    public static EventsManager SharedInstance;

    private void Awake()
    {
        SharedInstance = this;
    }
    public void OnCheckTime_Called(float time)
    {
        // The null check skips raising when there are no subscribers, since invoking a null
        // delegate would throw.
        if (OnCheckTime != null)
            OnCheckTime(time);
    }   
    public void OnFinishPoint_Called()
    {
        if (OnFinishPoint != null)
            OnFinishPoint();
        Debug.Log("alex call back finish point");
    }
    public void OnHeadShotKill()
    {
        if (HeadShotKill != null)
            HeadShotKill();
    }
    public void OnNormalKill()
    {
        if (NormalKill != null)
            NormalKill();
    }
    public void OnCivilianKilled()
    {
        if (CivilianKill != null)
            CivilianKill();
    }
}
