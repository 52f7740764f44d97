using UnityEngine;

/// <summary>
/// Enemy bullet (Enemy_Controller.Shoot_*): flies along its forward at `speed`, and the first thing
/// on its path this frame stops it; a Health hit there, directly or through a Hitmark, takes
/// damageValue. A bullet that hits nothing is removed after lifeTime seconds.
/// </summary>
public class Bullet : MonoBehaviour
{
    public float damageValue;
    public float speed = 60f;
    public float lifeTime = 3f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        Vector3 start = transform.position;
        float step = speed * Time.deltaTime;
        RaycastHit hit;
        // The ray covers this frame's whole move, so a fast bullet cannot pass through a target.
        // A ray that starts inside a collider (the shooter's) does not hit it, as in Unity.
        if (Physics.Raycast(start, transform.forward, out hit, step))
        {
            transform.position = hit.point;
            HitTarget(hit.collider);
            Destroy(gameObject);
            return;
        }
        transform.position = start + transform.forward * step;
    }

    void HitTarget(Collider target)
    {
        Health health = target.GetComponent<Health>();
        if (health == null)
        {
            Hitmark hitmark = target.GetComponent<Hitmark>();
            if (hitmark != null)
            {
                health = hitmark.HealthScript;
            }
        }

        // Health counts anything below 1 as dead; a dead target takes no more hits.
        if (health != null && health.health >= 1f)
        {
            health.Takedamage(damageValue);
        }
    }
}
