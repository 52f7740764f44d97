using SelnoRel;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The anti-aircraft gun the player can man (GameController.SwitchController). While manned, the
/// look pad turns the gun and its camera, and holding Fire1 shoots along the camera at fireRate,
/// damaging an aircraft that the shot hits.
/// </summary>
public class AntiAirCraftController : MonoBehaviour
{
    public Camera mainCamera;
    public int damage = 20;
    // Seconds between shots.
    public float fireRate = 0.15f;
    public float range = 1000f;
    // Degrees turned per pixel of drag on the look pad.
    public float turnSpeed = 0.2f;
    public float minPitch = -80f;
    public float maxPitch = 10f;

    private bool isManned;
    private float nextFire;
    private float yaw;
    private float pitch;

    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        yaw = angles.y;
        pitch = angles.x > 180f ? angles.x - 360f : angles.x;
    }

    public void ControlActive()
    {
        mainCamera.gameObject.SetActive(true);
        isManned = true;
    }

    public void ControlDeActive()
    {
        mainCamera.gameObject.SetActive(false);
        isManned = false;
    }

    void Update()
    {
        if (!isManned)
        {
            return;
        }

        if (UI_Aim.canMouseLook)
        {
            yaw = Mathf.Repeat(yaw + UI_Aim.xDelta * turnSpeed, 360f);
            // Dragging up raises the barrel, which is a negative pitch.
            pitch = Mathf.Clamp(pitch - UI_Aim.yDelta * turnSpeed, minPitch, maxPitch);
            transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
        }

        if (CrossPlatformInputManager.GetButton("Fire1") && Time.time >= nextFire)
        {
            nextFire = Time.time + fireRate;
            Fire();
        }
    }

    void Fire()
    {
        Ray ray = new Ray(mainCamera.transform.position, mainCamera.transform.forward);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, range))
        {
            AircraftController aircraft = hit.collider.GetComponent<AircraftController>();
            if (aircraft != null)
            {
                aircraft.ApplyDamage(damage);
            }
        }
    }
}
