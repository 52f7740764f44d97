using UnityEngine;

namespace SelnoRel
{
    /// <summary>
    /// An enemy aircraft on a strike run (AircraftCR.Attack): it flies to `destination` and leaves,
    /// unless the player's guns bring its health to zero first. Either way the HUD air-raid alert and
    /// the anti-aircraft button go away with the last aircraft left.
    /// </summary>
    public class AircraftController : MonoBehaviour
    {
        public int health = 100;
        public float speed = 30f;
        // End of the run; an aircraft without one stays where it is.
        public Transform destination;

        void Update()
        {
            if (destination == null)
            {
                return;
            }

            Vector3 toEnd = destination.position - transform.position;
            float step = speed * Time.deltaTime;
            if (toEnd.magnitude <= step)
            {
                transform.position = destination.position;
                Remove();
                return;
            }
            transform.forward = toEnd.normalized;
            transform.position = transform.position + toEnd.normalized * step;
        }

        public void ApplyDamage(int damage)
        {
            if (health <= 0)
            {
                return;
            }
            health -= damage;
            if (health <= 0)
            {
                Remove();
            }
        }

        void Remove()
        {
            // Destroy is deferred, so this aircraft is still among those found.
            if (FindObjectsOfType(typeof(AircraftController)).Length == 1)
            {
                RFPSUIController.SharedInstance.DeActivateAirCraftAlert();
                RFPSUIController.SharedInstance.DeActivateAntiAirCraftButton();
            }
            Destroy(gameObject);
        }
    }
}
