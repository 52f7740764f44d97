// Stand-in for the Unity engine API (UnityEngine.AI): navigation without a navigation mesh. The agent
// walks straight to its destination; every point counts as on the mesh. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        bool updatePos = true;
        [NonSerialized] bool hasPath;
        [NonSerialized] Vector3 destination;
        [NonSerialized] Vector3 simulated;
        [NonSerialized] Vector3 currentVelocity;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }

        // Switching updatePosition back on moves the transform to the simulated position.
        public bool updatePosition
        {
            get => updatePos;
            set
            {
                if (value && !updatePos && isActiveAndEnabled)
                {
                    transform.position = simulated;
                }
                updatePos = value;
            }
        }

        /// <summary>
        /// A velocity set from outside is zeroed at the next Update and never moves the agent here,
        /// while in Unity setting velocity steers the agent directly.
        /// </summary>
        public Vector3 velocity { get => currentVelocity; set => currentVelocity = value; }

        public Vector3 nextPosition
        {
            get => simulated;
            set
            {
                simulated = value;
                if (updatePos)
                {
                    transform.position = value;
                }
            }
        }

        public float remainingDistance => hasPath ? Vector3.Distance(simulated, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            destination = target;
            hasPath = true;
            return true;
        }

        public void Stop()
        {
            isStopped = true;
        }

        void OnEnable()
        {
            simulated = transform.position;
        }

        void OnDisable()
        {
            hasPath = false;
            currentVelocity = Vector3.zero;
        }

        void Update()
        {
            if (updatePos)
            {
                simulated = transform.position;
            }
            currentVelocity = Vector3.zero;
            float dt = Time.deltaTime;
            if (!hasPath || isStopped || dt <= 0f)
            {
                return;
            }
            Vector3 toTarget = destination - simulated;
            float distance = toTarget.magnitude;
            if (distance <= stoppingDistance || distance < 1e-5f)
            {
                return;
            }
            Vector3 direction = toTarget * (1f / distance);
            // The agent reaches full speed at once, with no acceleration or braking, unlike
            // Unity's agent.
            float step = Math.Min(speed * dt, distance - stoppingDistance);
            if (step <= 0f)
            {
                return;
            }
            simulated = simulated + direction * step;
            currentVelocity = direction * (step / dt);
            if (updatePos)
            {
                Transform t = transform;
                t.position = simulated;
                Vector3 flat = new Vector3(direction.x, 0f, direction.z);
                if (flat.sqrMagnitude > 1e-8f)
                {
                    // Turns toward the movement at most angularSpeed degrees per second.
                    float angle = Vector3.Angle(t.forward, flat);
                    float turn = angle > 1e-3f ? Math.Min(1f, angularSpeed * dt / angle) : 1f;
                    t.rotation = Quaternion.Slerp(t.rotation, Quaternion.LookRotation(flat), turn);
                }
            }
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public static class NavMesh
    {
        static readonly Dictionary<string, int> areas = new Dictionary<string, int>
        {
            { "Walkable", 0 },
            { "Not Walkable", 1 },
            { "Jump", 2 }
        };

        /// <summary>
        /// Here this always gives true and the point itself, whatever maxDistance and areaMask;
        /// Unity gives false when no mesh lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }

        // Built-in area names as Unity numbers them; any other name gets the next free index.
        public static int GetAreaFromName(string areaName)
        {
            if (!areas.TryGetValue(areaName, out int index))
            {
                index = areas.Count;
                areas[areaName] = index;
            }
            return index;
        }
    }
}
