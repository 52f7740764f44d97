using UnityEngine;

/// <summary>
/// Hitbox on a character's collider: hits on it damage HealthScript, with DamageMultiplier added.
/// </summary>
public class Hitmark : MonoBehaviour
{
    public Health HealthScript;
    public float DamageMultiplier;
}
