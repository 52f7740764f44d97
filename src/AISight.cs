using UnityEngine;

/// <summary>
/// Eyes of a shooter AI (a child of its TDKAI_Brain). When the Player is within sightRange and in
/// line of sight, the AI is alerted and its brain gets the player as Target; once the player is out
/// of range the brain loses it again.
/// </summary>
public class AISight : MonoBehaviour
{
    public bool Alerted;
    public float sightRange = 30f;
    // Where the AI looks from; this object when empty.
    public Transform eyes;
    // Height above the player's feet that the sight ray aims at.
    public float playerAimHeight = 1f;

    private TDKAI_Brain brain;

    void Start()
    {
        brain = gameObject.GetComponentInParent<TDKAI_Brain>();
        if (eyes == null)
        {
            eyes = transform;
        }
    }

    void Update()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (player == null || Vector3.Distance(eyes.position, player.transform.position) > sightRange)
        {
            if (brain.hasTarget)
            {
                LoseTarget();
            }
            return;
        }

        if (!brain.hasTarget && CanSee(player.transform))
        {
            Alerted = true;
            brain.Target = player.transform;
            brain.hasTarget = true;
        }
    }

    bool CanSee(Transform player)
    {
        Vector3 aimPoint = player.position + new Vector3(0f, playerAimHeight, 0f);
        Vector3 toPlayer = aimPoint - eyes.position;
        RaycastHit hit;
        bool seen = false;
        if (Physics.Raycast(eyes.position, toPlayer, out hit, toPlayer.magnitude + 0.5f))
        {
            // The first thing hit must be the player or one of its children.
            for (Transform t = hit.transform; t != null; t = t.parent)
            {
                if (t == player)
                {
                    seen = true;
                    break;
                }
            }
        }
        return seen;
    }

    void LoseTarget()
    {
        Alerted = false;
        brain.Target = null;
        brain.hasTarget = false;
    }
}
