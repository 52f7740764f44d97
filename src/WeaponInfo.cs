using UnityEngine;

/// <summary>
/// Per-gun data; WeaponControl and TDKAI_Brain do the firing with it.
/// </summary>
public class WeaponInfo : MonoBehaviour
{
    // The character holding the gun (set by the AI).
    public GameObject GunUser;

    [Header("Shooting")]
    public float Damage = 10f;
    public float fireRate = 0.1f;
    public int AmmoLeft = 30;
    // The muzzle: shots are cast from it along its forward.
    public Transform bulletspawn;
    public AudioClip gunShot;
    public AudioClip EmptyShot;
    [HideInInspector]
    public float nextFire;

    [Header("Recoil")]
    public float recoilAmount = 0.05f;
    public float recoilRecoverTime = 0.2f;
    [HideInInspector]
    public float currentRecoilZPos;
    [HideInInspector]
    public float currentRecoilZPosV;

    [Header("Spray")]
    // Largest spray, in degrees, about the muzzle's X (up/down) and Y (sideways) axes.
    public float maxSprayX = 1.5f;
    public float maxSprayY = 1.5f;
    // This shot's spray; the shooters set it back to 0 when they stop firing.
    [HideInInspector]
    public float XRotation;
    [HideInInspector]
    public float YRotation;

    [Header("Hand IK targets (right / left shoulder)")]
    public Transform LeftHand_R;
    public Transform RightHand_R;
    public Transform LeftHand_L;
    public Transform RightHand_L;

    Vector3 bulletspawnAim;

    void Start()
    {
        bulletspawnAim = bulletspawn.localEulerAngles;
    }

    void Update()
    {
        // The muzzle points along its own aim turned by the current spray.
        bulletspawn.localEulerAngles = bulletspawnAim + new Vector3(XRotation, YRotation, 0);
    }

    // Called after each shot: the next shot goes off in a new random direction within the spray.
    public void BulletSpray()
    {
        XRotation = Random.Range(-maxSprayX, maxSprayX);
        YRotation = Random.Range(-maxSprayY, maxSprayY);
        bulletspawn.localEulerAngles = bulletspawnAim + new Vector3(XRotation, YRotation, 0);
    }
}
