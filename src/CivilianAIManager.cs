/*
 * Moves a civilian between waypoints on a NavMesh in an idle, walk or run state, read once per
 * frame by a coroutine that Start launches. Walk and run set the agent's speeds and an Animator
 * float, steer toward the current walk point, and pick a new random point on arrival.
 * OnDeath_Called is public: it raises the civilian-killed event, stops the agent, sets the Die
 * state and destroys the object four seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class CivilianAIManager : MonoBehaviour
{
    public List<Transform> walkPoints;
    private int currentPointIndex;

    [Header("\t General Settings")]
    public float walkSpeed = 2f;
    public float walkAngularSpeed = 160;
    public float runSpeed = 4.5f;
    public float runAngularSpeed = 300f;
    public float pointSwitchDist = 1f;

    public CivilianState currentState;
    private CivilianState previousState;

    private Animator anim;
    private NavMeshAgent agent;

    private bool isAlive;

    // Use this for initialization
    void Start()
    {
       anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        isAlive = true;

        StartCoroutine(CivilianBehavior());
    }
    /// <summary>
    /// Runs while isAlive is true and handles the current state once per frame. A state change made
    /// elsewhere takes effect on the next pass. Die does nothing here, so the agent stays as
    /// OnDeath_Called left it.
    /// </summary>
    private IEnumerator CivilianBehavior()
    {
        while (isAlive)
        {
            switch (currentState)
            {
                case CivilianState.IDLE:
                    OnIdle();
                    break;
                case CivilianState.WALK:
                    OnWalk();
                    break;
                case CivilianState.RUN:
                    OnRun();
                    break;
                case CivilianState.Die:
                    break;
                default:
                    break;
            }
            yield return null;
        }
    }
    private void OnIdle()
    {
        agent.speed = 0f;
        agent.angularSpeed = 0f;
        PlayAnimation(1f);
    }
    private void OnWalk()
    {
        agent.speed = walkSpeed;
        agent.angularSpeed = walkAngularSpeed;
        PlayAnimation(2f);
        OnCheckPoint();
    }
    private void OnRun()
    {
        agent.speed = runSpeed;
        agent.angularSpeed = runAngularSpeed;
        PlayAnimation(3f);
        OnCheckPoint();
    }
    private void OnDie()
    {
        agent.speed = 0f;
        agent.angularSpeed = 0f;
        agent.isStopped = true;
        isAlive = false;

    }
    /// <summary>
    /// BehaviorType receives 1 for idle, 2 for walk and 3 for run, as the state handlers pass it.
    /// </summary>
    private void PlayAnimation(float threshold)
    {
        anim.SetFloat("BehaviorType", threshold);
    }
    /// <summary>
    /// The destination is sent again every frame. Once the civilian is within pointSwitchDist (for
    /// example 0.8 against the default 1), a new random index is drawn, and it can be the same
    /// point. walkPoints must be non-empty.
    /// </summary>
    private void OnCheckPoint()
    {
        agent.SetDestination(walkPoints[currentPointIndex].position);
        if (CalculateDistance > pointSwitchDist)
        {
            return;
        }
        currentPointIndex = RandomPathPoint;
    }
    public void OnDeath_Called()
    {
        // SharedInstance is only set in EventsManager.Awake, so the event is skipped when no
        // manager exists.
        if(EventsManager.SharedInstance != null)
        {
            EventsManager.SharedInstance.OnCivilianKilled();
        }      
        agent.isStopped = true;
        agent.speed = 0f;
        agent.angularSpeed = 0f;
        currentState = CivilianState.Die;
        Destroy(this.gameObject, 4f);

    }
    private int RandomPathPoint
    {
        get
        {
            // The integer Random.Range excludes its upper bound, so four walk points give indices
            // 0 to 3.
            return Random.Range(0, walkPoints.Count);
        }
    }
    private float CalculateDistance
    {
        get
        {
            return Vector3.Distance(this.transform.position, walkPoints[currentPointIndex].position);
        }
    }
}
