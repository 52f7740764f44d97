/*
 * Replaces animator root motion on each animator update by snapping the object to its
 * NavMeshAgent's next simulated position.
 */
using UnityEngine;
using UnityEngine.AI;

public class AnimatorMove : MonoBehaviour
{
    NavMeshAgent agent;

    private void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Start()
    {

    }

    private void OnAnimatorMove()
    {
        transform.position = agent.nextPosition;
    }


}
