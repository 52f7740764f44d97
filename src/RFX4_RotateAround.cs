/*
 * Spins the object by RotateVector degrees per second for LifeTime seconds. Re-enabling it
 * restarts the timer and restores the rotation captured in Start. A LifeTime of 0.0001 or less
 * never stops.
 */
using UnityEngine;

public class RFX4_RotateAround : MonoBehaviour
{
    public Vector3 Offset = Vector3.forward;
    public Vector3 RotateVector = Vector3.forward;
    public float LifeTime = 1;

    Transform t;
    float currentTime;
    Quaternion rotation;

    void Start()
    {
        t = transform;
        rotation = t.rotation;
    }

    void OnEnable()
    {
        currentTime = 0;
        // The first OnEnable runs before Start, when t is still null.
        if (t != null)
        {
            t.rotation = rotation;
        }
    }

    void Update()
    {
        if (currentTime >= LifeTime && LifeTime > 0.0001f)
            return;
        currentTime += Time.deltaTime;

        t.Rotate(RotateVector * Time.deltaTime);


    }
}
