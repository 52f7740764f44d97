/*
 * Detects ground, slopes and parkour obstacles with short raycasts from four child transforms and
 * publishes the results as flags. Every frame GroundedCheck sets Falling on AnimStates and the
 * animator's Slide bool. On the frame Climb is pressed, Parkour casts three forward rays and sets
 * PLow, PHigh and PDense; the hits are kept in public fields for other components.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ParkourDetecter : MonoBehaviour {
    AnimStates AS_S;
    Animator anim;
    [Header("Parkour Stuffs")]
    public bool PHigh;
    public bool PLow;
    public bool PDense;
    public bool PJump;
    public bool Sliding;
    public Transform ParkourDetector;
    public Transform ParkourDetectorTop;
    public Transform ParkourDetectorDense;
    public Transform ParkourDetectorJump;

    Ray VaultRay;
    [HideInInspector]
    public RaycastHit VaultHit;

    Ray ClimbRay;
    [HideInInspector]
    public RaycastHit ClimbHit;

    Ray DenseRay;
    [HideInInspector]
    public RaycastHit DenseHit;

    public float prkrdtector = 0.4f;

    void Start () {
        AS_S = GetComponent<AnimStates>();
        anim = GetComponent<Animator>();
	}
	
	void Update () {
        GroundedCheck();
        if (CrossPlatformInputManager.GetButtonDown("Climb"))
        {
            Parkour();
        }
        else
        {
            // The parkour flags are cleared on every other frame, so they stay true only for the
            // single frame of the press.
            PLow = false;
            PHigh = false;
            PDense = false;
        }
    }
    void GroundedCheck()
    {
        Ray ray = new Ray(ParkourDetectorJump.transform.position, ParkourDetectorJump.transform.forward);
        RaycastHit hit;
        // A hit within 1 unit counts as grounded; a collider tagged Slide also eases the body
        // toward that object's rotation by a 5 × deltaTime share per frame.
        if (Physics.Raycast(ray, out hit, 1.0f))
        {
            PJump = true;
            if (hit.collider.tag == "Slide")
            {
                transform.rotation = Quaternion.Lerp(transform.rotation, hit.transform.rotation, Time.deltaTime * 5);
                Sliding = true;
            }
            else
            {
                Sliding = false;
            }
        }
        else
        {
            PJump = false;
            Sliding = false;
        }
        // Falling is simply the inverse of the grounded ray.
        AS_S.Falling = !PJump;
        anim.SetBool("Slide", Sliding);
    }

    public void Parkour()
    {
        Ray lowRay = new Ray(ParkourDetector.transform.position, ParkourDetector.transform.forward);
        Ray topRay = new Ray(ParkourDetectorTop.transform.position, ParkourDetectorTop.transform.forward);
        Ray denseRay = new Ray(ParkourDetectorDense.transform.position, ParkourDetectorDense.transform.forward);
        // Each ray reaches prkrdtector units (0.4 by default) and sets its flag only when the hit
        // collider is tagged Parkour.
        if (Physics.Raycast(lowRay, out VaultHit, prkrdtector))
        {
            print("Hit with: " + VaultHit.collider.tag + "Hit with name : " + VaultHit.collider.name);
            // A CoverInfo on the low hit passes its ClimbHight to AnimStates whatever the
            // collider's tag.
            var info = VaultHit.collider.GetComponent<CoverInfo>();
            if (info) {
                print("coverInfo found...");
                var animStates = GetComponent<AnimStates>();
                if (animStates)
                {
                    animStates.climbHight = info.ClimbHight;
                    print("Setup Height...");
                }
            }
            
            if (VaultHit.collider.gameObject.tag == "Parkour")
            {
                PLow = true;
            }
            else
            {
                PLow = false;
            }
        }
        else
        {
            PLow = false;
        }
        if (Physics.Raycast(topRay, out ClimbHit, prkrdtector))
        {
            if (ClimbHit.collider.gameObject.tag == "Parkour")
            {
                PHigh = true;
            }
            else
            {
                PHigh = false;
            }
        }
        else
        {
            PHigh = false;
        }
        if (Physics.Raycast(denseRay, out DenseHit, prkrdtector))
        {
            if (DenseHit.collider.gameObject.tag == "Parkour")
            {
                PDense = true;
            }
            else
            {
                PDense = false;
            }
        }
        else
        {
            PDense = false;
        }
    }
}
