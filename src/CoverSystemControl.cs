using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// This Script Handles the Setups of cover System.
/// If you want to change somthing for you Character you need to Change the distance and height of cover rays that According to your assests character Height.
/// </summary>

public class CoverSystemControl : MonoBehaviour
{
    Animator anim;

    AnimStates AS_Script;

    AnimatorStateInfo stateInfo;

    /// <summary>
    /// Remembers whether StartCover was already fired, so StartCover and ExitCover each fire once
    /// per change of Cover rather than every frame.
    /// </summary>
    bool CoverDhukse;


    /// <summary>
    /// adjust this value according to your character's height.
    /// </summary>
    public float cvrdtector = 4;

    /// <summary>
    /// Longer reach used while sprinting forward before the slide is done, so a sprinting character
    /// catches cover from further away.
    /// </summary>
    float cvrdtectorSprint = 5;
    public float cvrdCloseDist = 2f;
    public float cvrdDistanceAuto = 0.5f;
    public LayerMask CastLayer;

    RaycastHit Coverhit;

    [Header("Cover Stuffs")]
    // you can set this bool to true for let player to shoot even tho it not safe.
    public bool CloseCall;

    // the main bool for  starting the cover
    public bool Cover;

    // in this case you can enable or disable getting out from the cover form the corners also it will be activated if the Cover_Detactor hits the Wall
    public bool CoverFull;

    // those will checks if the rays are getting hit from left and rigth also it disables Cover While moving
    public bool CoverOutLeft;
    public bool CoverOutRight;
    public bool BlindFire;
    /// <summary>
    /// Copy of the inspector value of cvrdtector taken in Start. Update rewrites cvrdtector every
    /// frame, so changes to it at runtime do not last.
    /// </summary>
    float cvrddetectordefault;

    // the Cover Rays for detect 
    public Transform CoverDetector;
    public Transform CoverDetectorLeft;
    public Transform CoverDetectorRight;
    public Transform CoverDetectorUp;

    bool doneSlidin;

    // those will helps for especial animations also used to match the target to ensure the Safety of Cover
    const float m_CoverMatchTargetStart = 0.05f;
    const float m_CoverMatchTargetStop = 0.50f;


    /// <summary>
    /// CoverChecking system 
    /// the Auto Cover checks if the Collider is inside the cover detector Values AND all the Rays are Hitting various directions.
    /// </summary>
    /// 
    [SerializeField] bool IsAutoCover;

    Ray ray;
    RaycastHit myHit;
    private void Start()
    {
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        AS_Script = GetComponent<AnimStates>();
        cvrddetectordefault = cvrdtector;
    }
    // in general the script will message with animation script so if it run the certain animations
    // it tends to make the cover false also for unity running effect it will independently change th cover mode 
    //  to false if the speed got lower than 0 m/s 
    // to use the cover codes its recommended to use it from the Character_Control for shorter code and better control overall
    void Update()
    {
        // Without a PhotonView this runs as a single-player character. With one, only the owner
        // runs the logic, and remote copies get the cover animation only through the buffered RPCs
        // below.
        if (GetComponent<PhotonView>() == false)
        {
            if (GetComponent<Health>().alive == true)
            {
                CoverInput();
            }
            else
            {
                Cover = false;
            }


            // This is published before the exit checks below, so AnimStates sees a cover exit one
            // frame late.
            AS_Script.InCover = Cover;
            if (Cover == true)
            {
                if (anim.GetFloat("ParkourState") > 0.8f)
                {
                    Cover = false;
                }

                // Sprinting backwards drops cover. Any strong move, with absolute Speed above 0.9,
                // also drops cover and clears auto cover so it is not retaken at once.
                if (AS_Script.Sprint == true && AS_Script.Speed < 0)
                {
                    Cover = false;
                }
                else if (Mathf.Abs(AS_Script.Speed) > 0.9f)
                {
                    Cover = false;
                    IsAutoCover = false;
                }
                CoverSystem();
            }
            else
            {
                CoverFull = false;
            }

            if (Cover == true && CoverDhukse == false)
            {
                CoverDhukse = true;
                anim.SetTrigger("StartCover");
            }

            if (Cover == false && CoverDhukse == true)
            {
                CoverDhukse = false;
                // Leaving cover during parkour skips the exit animation, but the flag is still
                // reset.
                if (anim.GetFloat("ParkourState") < 0.1)
                {
                    anim.SetTrigger("ExitCover");
                }
            }


            if (AS_Script.Speed > 0 && AS_Script.Sprint == true && doneSlidin == false)
            {
                cvrdtector = cvrdtectorSprint;
            }
            else
            {
                cvrdtector = cvrddetectordefault;
            }

            // doneSlidin stays true until cover ends, so the longer sprint reach is not used again
            // while in cover.
            if (CloseCall == true)
            {
                doneSlidin = true;
            }

            if (Cover == false)
            {
                doneSlidin = false;
            }

            anim.SetBool("CloseCCall", CloseCall);
            anim.SetBool("CoverFull", CoverFull);
        }
        else if (GetComponent<PhotonView>().isMine)
        {
            if (GetComponent<Health>().alive == true)
            {
                CoverInput();
            }
            else
            {
                Cover = false;
            }


            AS_Script.InCover = Cover;
            if (Cover == true)
            {
                if (anim.GetFloat("ParkourState") > 0.8f)
                {
                    Cover = false;
                }
                if (AS_Script.Sprint == true && AS_Script.Speed < 0)
                {
                    Cover = false;
                }
                CoverSystem();
            }
            else
            {
                CoverFull = false;
            }

            if (Cover == true && CoverDhukse == false)
            {
                CoverDhukse = true;
                // AllBuffered makes players who join later also replay the trigger.
                GetComponent<PhotonView>().RPC("SlideToCover", PhotonTargets.AllBuffered);
            }

            if (Cover == false && CoverDhukse == true)
            {
                CoverDhukse = false;
                if (anim.GetFloat("ParkourState") < 0.1)
                {
                    GetComponent<PhotonView>().RPC("GetOutOfCover", PhotonTargets.AllBuffered);
                }
            }


            if (AS_Script.Speed > 0 && AS_Script.Sprint == true && doneSlidin == false)
            {
                cvrdtector = cvrdtectorSprint;
            }
            else
            {
                cvrdtector = cvrddetectordefault;
            }

            if (CloseCall == true)
            {
                doneSlidin = true;
            }

            if (Cover == false)
            {
                doneSlidin = false;
            }

            anim.SetBool("CloseCCall", CloseCall);
            anim.SetBool("CoverFull", CoverFull);
        }

    }
    /// <summary>
    /// AUTO COVER CHECK  :  this will checks if the collider is hitting center or sides of the cover.
    /// </summary>
    public void AutoCover()
    {
        // Sprinting or aiming cancels auto cover and blocks it from being set.
        if (AS_Script.Sprint || AS_Script.Aiming)
        {
            IsAutoCover = false;
            return;

        }

        if (IsAutoCover == false)
        {
            // Latches true only when not in cover and all three short rays hit. Once true it stays
            // until cleared elsewhere.
            IsAutoCover = (Cover == false && IsRaycastHit(CoverDetector, cvrdDistanceAuto, CastLayer) == true && IsRaycastHit(CoverDetectorRight, cvrdDistanceAuto, CastLayer) == true && IsRaycastHit(CoverDetectorLeft, cvrdDistanceAuto, CastLayer) == true) ? true : IsAutoCover;
        }
    }
    /// <summary>
    /// RaycastHit Check Method
    /// 
    /// </summary>
    /// <param name="rayTrans">Transform to cast the ray</param>
    /// <param name="distance">distance of Raycast</param>
    /// <param name="layer">Raycast Layer</param>
    /// <returns></returns>
    private bool IsRaycastHit(Transform rayTrans, float distance, LayerMask layer)
    {
        // The ray goes along the detector's own forward, not the character's forward as in
        // CoverInput.
        ray = new Ray(rayTrans.position, rayTrans.forward);
        if (Physics.Raycast(ray, out myHit, distance, layer))
        {
            return true;
        }
        return false;
    }
    void CoverInput()
    {
        // Runs before the raycast below, so it uses the cover point from the previous frame.
        ProcessMatchTarget();
        // casting a ray from Cover detactor
        ray = new Ray(CoverDetector.position, this.transform.forward);
        Debug.DrawRay(CoverDetector.position, this.transform.forward, Color.blue, 1f);
        if (Physics.Raycast(ray, out Coverhit, cvrdtector, CastLayer))
        {
            AutoCover();

            // TakeCover toggles Cover, and this guard makes the call here only ever turn cover on,
            // by auto cover or by a press of the TakeCover button.
            if ((IsAutoCover == true || CrossPlatformInputManager.GetButtonDown("TakeCover")) && Cover == false)
            {
                // Compares squared distances to avoid a square root. With cvrdCloseDist 2 the
                // limit is 4, so a hit 1.5 away (2.25) sets CloseCall.
                if ((transform.position - Coverhit.point).sqrMagnitude > cvrdCloseDist * cvrdCloseDist)
                {

                    CloseCall = false;
                }
                else
                {

                    CloseCall = true;
                }
                TakeCover();
            }

        }
        else
        {
            // incase of raycast hit is not true the Cover Mode and autocover mode will be disabled
            CloseCall = false;
            Cover = false;
            IsAutoCover = false;
        }
        Debug.DrawRay(Coverhit.point, CoverDetector.forward * -1f, Color.blue);

    }
    [PunRPC]
    void SlideToCover()
    {
        anim.SetTrigger("StartCover");
    }
    [PunRPC]
    void GetOutOfCover()
    {
        anim.SetTrigger("ExitCover");
    }
    void CoverSystem()
    {
        Ray leftRay = new Ray(CoverDetectorLeft.position, this.transform.forward);
        RaycastHit leftHit;

        Ray rightRay = new Ray(CoverDetectorRight.position, this.transform.forward);
        RaycastHit rightHit;
        Ray upRay = new Ray(CoverDetectorUp.position, this.transform.forward);
        RaycastHit upHit;

        // No layer mask here, so any collider within cvrdCloseDist in front of the upper detector
        // marks the cover as full height.
        if (Physics.Raycast(upRay, out upHit, cvrdCloseDist))
        {
            CoverFull = true;
        }
        else
        {
            CoverFull = false;
        }
        // CoverSystem is called only when Cover was true at the start of the frame. The else
        // branch runs when cover was dropped earlier in the same frame.
        if (Cover == true)
        {
        }
        else
        {
            CoverOutLeft = false;
            CoverOutRight = false;
        }


    }

    /// <summary>
    /// This will Aimlessly set the Character dirction to cover Hit normal to avoid some weird moves if the player is stuck in odd places.
    /// It will also corrects the player direction based on the cover direction.
    /// And sets player on the right place.
    /// </summary>
    /// <param name="TargetDirection"></param>
    /// <returns></returns>
    IEnumerator CoverSetup(Vector3 TargetDirection)
    {
        // Rotates one lerp step toward the target and then ends. At 60 fps, 8 * deltaTime is about
        // 0.13 of the remaining angle.
        if (Cover == false)
        {
            yield break;
        }
        Quaternion targetRot = Quaternion.LookRotation(TargetDirection, transform.up);
        if (Cover == false || AS_Script.Aiming == true)
        {
            yield break;
        }
        Quaternion newRot = Quaternion.Lerp(transform.rotation, targetRot, 8 * Time.deltaTime);
        transform.rotation = newRot;

        yield return null;
    }



    /// <summary>
    /// The basic bool change setup for taking cover
    /// </summary>
    /// 
    [PunRPC]
    public void TakeCover()
    {
        // Toggles, so two calls in a row restore the previous state.
        Cover = !Cover;
    }
    // this will Trigger after sliding done for continious animation
    public void DonePSlidin()
    {
        // Stops the longer sprint reach from being used for the rest of this cover.
        doneSlidin = true;
    }


    /// <summary>
    /// MatchTargetSafe for Cover
    /// it will check if crrently the player doing slidein animation
    /// If yes it will move the player to at the side of cover Wall Dynamically.
    /// 
    /// ISSUES WITH  it it will clash with some AI Scripts or Weaponsystem This may cause some weird animation or stuff.
    /// </summary>
    void ProcessMatchTarget()
    {
        // MatchTarget is not applied during transitions.
        if (anim.IsInTransition(0))
            return;

        stateInfo = anim.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName("SlideRHS"))
        {
            // A zero point is treated as no hit yet. A real hit exactly at the world origin is
            // also skipped.
            if (Coverhit.point != new Vector3(0, 0, 0))
            {

                // The weight mask uses position only, with rotation weight 0, so the empty
                // quaternion has no effect. Both slide sides match the right foot.
                anim.MatchTarget(Coverhit.point, new Quaternion(), AvatarTarget.RightFoot, new MatchTargetWeightMask(Vector3.one, 0), m_CoverMatchTargetStart, m_CoverMatchTargetStop);
            }
        }
        if (stateInfo.IsName("SlideLHS"))
        {

            if (Coverhit.point != new Vector3(0, 0, 0))
            {
                anim.MatchTarget(Coverhit.point, new Quaternion(), AvatarTarget.RightFoot, new MatchTargetWeightMask(Vector3.one, 0), m_CoverMatchTargetStart, m_CoverMatchTargetStop);
            }
        }

    }





}
