using UnityEngine;

/// <summary>
/// Health of a car; the car is destroyed when it runs out.
/// </summary>
public class CarHealth : MonoBehaviour
{
    public float health = 100f;

    [PunRPC]
    public void Takedamage(float damage)
    {
        health -= damage;
        if (health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
