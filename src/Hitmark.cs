using UnityEngine;

// Hitbox on a character's collider: hits on it damage HealthScript, with DamageMultiplier added.
public class Hitmark : MonoBehaviour
{
    public Health HealthScript;
    public float DamageMultiplier;
}
