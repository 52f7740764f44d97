/*
 * Spins the object each frame by rotate degrees per second on each axis, scaled by frame time.
 */
using UnityEngine;

namespace SelnoRel
{
    public class Rotator : MonoBehaviour
    {
        public Vector3 rotate;

        void Update()
        {
            transform.Rotate(rotate * Time.deltaTime);
        }
    }
}
