/*
 * Drives a character's Animator from this component's public flags and applies gravity through its
 * CharacterController. With no PhotonView, or on the owning instance, each Update matches the left
 * hand to a target, applies vertical velocity, sets RHS from the camera shoulder, updates the Fall
 * parameter, picks vault or climb from the ParkourDetecter, and then writes every flag into the
 * Animator. A non-owned networked copy works the other way and reads the Animator's bool
 * parameters back into the fields. ParkourStates writes m_Target and ProcessMatchTarget reads it;
 * because matching runs first, it uses the target stored on an earlier frame.
 */
using UnityEngine;

public class AnimStates : MonoBehaviour
{
    [Header("Animation States")]
    public bool allowFire = true;
    public float gravity = 14.0f;
    //jump speed when running is faster than when walking
    [HideInInspector]
    public float jumpForce = 4;
    public float jumpForceDouble = 5;
    public float jumpForceNormal = 4;
    private Animator anim;
    [HideInInspector]
    public CameraRig CamRig;
    private ParkourDetecter PD_S;
    private CharacterController controller;
    /// <summary>
    /// True unless the camera rig's shoulder is Left.
    /// </summary>
    public bool RHS;
    public float Speed;
    public float Direction;
    public bool Sprint;
    public bool ToggleRun;
    public float Turn;
    public bool Aiming;

    public bool Firing;

    public bool Fighting;

    public bool Aggressive;

    public bool Falling;

    public bool Vaulting;

    public bool Climbing;

    public bool GetUp;

    public bool InCover;

    public bool Scoped;

    public bool Taunting;



    AnimatorStateInfo stateInfo;

    [Header("Jump Settings")]
    public float verticalVelocity;

    [HideInInspector]
    public float climbHight;

    /// <summary>
    /// Normalized-time windows for MatchTarget; the vault start value also gates new vault or climb
    /// decisions in ParkourStates.
    /// </summary>
    const float m_VaultMatchTargetStart = 0.05f;
    const float m_VaultMatchTargetStop = 0.2f;
    const float m_ClimbMatchTargetStart = 0.05f;
    const float m_ClimbMatchTargetStop = 0.2f;

    Vector3 m_Target = new Vector3();

    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        PD_S = gameObject.GetComponent<ParkourDetecter>();


        controller = gameObject.GetComponent<CharacterController>();
        // No PhotonView is treated as a local, single-player character.
        if (!GetComponent<PhotonView>())
        {
            CamRig = gameObject.GetComponent<GlobalVars>().cam.GetComponent<CameraRig>();
        }
        else if (GetComponent<PhotonView>().isMine)
        {
            CamRig = gameObject.GetComponent<GlobalVars>().cam.GetComponent<CameraRig>();
        }

    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!GetComponent<PhotonView>())
        {
            ProcessMatchTarget();

            JumpManager();

            //-> Assign RHS before Spriting 

            if (CamRig.shoulder == CameraRig.Shoulder.Left)
	        {
		        RHS = false;
	        }
	        else
	        {
		        RHS = true;
	        }

            // Airborne frames send Falling; grounded frames send !isGrounded, which is false, so
            // Fall is cleared.
            if (!controller.isGrounded)
            {
                anim.SetBool("Fall", Falling);
            }
            else
            {
                anim.SetBool("Fall", !controller.isGrounded);
            }

            ParkourStates();

	        AssignStates();
        }
        else if (GetComponent<PhotonView>().isMine)
        {
            ProcessMatchTarget();

            JumpManager();

            //-> Assign RHS before Spriting 

            if (CamRig.shoulder == CameraRig.Shoulder.Left)
            {
                RHS = false;
            }
            else
            {
                RHS = true;
            }

            if (!controller.isGrounded)
            {
                anim.SetBool("Fall", Falling);
            }
            else
            {
                anim.SetBool("Fall", !controller.isGrounded);
            }

            ParkourStates();

            AssignStates();
        }
        else
        {
            // Copies only the bool parameters; Speed, Direction and Turn are not read back.
            ResignStates();
        }
    }


    void AssignStates()
    {
        // SPD and DIR are damped over 0.1 seconds, and Turn over 0.5 seconds, so turning eases in
        // more slowly.
        anim.SetFloat("SPD", Speed, 0.1f, Time.deltaTime);

        anim.SetFloat("DIR", Direction, 0.1f, Time.deltaTime);

        anim.SetFloat("Turn", Turn, 0.5f, Time.deltaTime);

        anim.SetBool("Sprint", Sprint);

        anim.SetBool("RHS", RHS);

        anim.SetBool("Aim", Aiming);

        anim.SetBool("Aggressive", Aggressive);

        // When firing is not allowed, Fire is forced false whatever Firing holds.
        if (allowFire)
        {
            anim.SetBool("Fire", Firing);
        }
        else
        {
            anim.SetBool("Fire", false);
        }

        anim.SetBool("Vault", Vaulting);

        anim.SetBool("Climb", Climbing);

        anim.SetBool("GetUp", GetUp);

        anim.SetBool("InCover", InCover);

        anim.SetBool("Melee", Fighting);

        anim.SetBool("Taunt", Taunting);

    }


    void ResignStates()
    {
        Sprint = anim.GetBool("Sprint");

        RHS = anim.GetBool("RHS");

        Aiming = anim.GetBool("Aim");

        Aggressive = anim.GetBool("Aggressive");

        Firing = anim.GetBool("Fire");

        Vaulting = anim.GetBool("Vault");

        Climbing = anim.GetBool("Climb");

        GetUp = anim.GetBool("GetUp");

        InCover = anim.GetBool("InCover");

        Fighting = anim.GetBool("Melee");
        
        Taunting = anim.GetBool("Taunt");

    }

    public void JumpManager()
    {
        if (Sprint)
            jumpForce = jumpForceDouble;
        else
            jumpForce = jumpForceNormal;
            
        Vector3 jumpVel = Vector3.zero;
        if (controller.isGrounded)
        {
            // On the ground the velocity is not zero but one frame of gravity, so the controller
            // keeps pushing down.
            verticalVelocity = -gravity * Time.deltaTime;
        }
        else
            verticalVelocity -= gravity * Time.deltaTime;

        jumpVel.y = verticalVelocity;

        // Gravity moves the character only while ParkourState is exactly 0. The displacement is
        // verticalVelocity*deltaTime, so -0.28 at 0.02 seconds moves it 0.0056 units.
        if (anim.GetFloat("ParkourState") == 0)
            controller.Move(jumpVel * Time.deltaTime);
    }

    void ParkourStates()
    {
        GetUp = PD_S.PDense;
        // A new vault or climb is chosen only while ParkourState is below 0.05; otherwise both
        // flags are cleared.
        if (anim.GetFloat("ParkourState") < m_VaultMatchTargetStart)
        {
            if (PD_S.PLow == true&& PD_S.PHigh == false)
            {
                m_Target = PD_S.VaultHit.point;
                // Target height is the collider's half-height plus the hit object's y plus 0.1:
                // extents 0.5 and y 0.5 give 1.1.
                m_Target.y = PD_S.VaultHit.collider.bounds.extents.y + PD_S.VaultHit.transform.position.y + 0.1f;

                Vaulting = true;
                Climbing = false;
            }

            // With PLow false and PHigh true, none of the three cases match, and both flags keep
            // their previous values.
            if (PD_S.PLow == true && PD_S.PHigh == true)
            {
                m_Target = PD_S.ClimbHit.point;
                m_Target.y = PD_S.ClimbHit.collider.bounds.extents.y + PD_S.ClimbHit.transform.position.y + climbHight;

                Vaulting = false;
                Climbing = true;
            }

            if (PD_S.PLow == false && PD_S.PHigh == false)
            {
                Vaulting = false;
                Climbing = false;
            }
        }
        else
        {
            Vaulting = false;
            Climbing = false;
        }
    }


    void ProcessMatchTarget()
    {
        // Skip this if the animator is transitioning to another state
        if (anim.IsInTransition(0))
            return;

        // Get the current animation state
        stateInfo = anim.GetCurrentAnimatorStateInfo(0);

        if (stateInfo.IsName("Vault1"))
        {
            // The position weight is Vector3.one and the rotation weight is 0, so the empty
            // Quaternion has no effect. The left hand is pulled to m_Target between normalized
            // times 0.05 and 0.2.
            anim.MatchTarget(m_Target, new Quaternion(), AvatarTarget.LeftHand,
            new MatchTargetWeightMask(Vector3.one, 0),
            m_VaultMatchTargetStart,
            m_VaultMatchTargetStop);
        }

        // GetUp reuses the vault window and the target last set by ParkourStates.
        if (stateInfo.IsName("GetUp"))
        {
            anim.MatchTarget(m_Target, new Quaternion(), AvatarTarget.LeftHand,
            new MatchTargetWeightMask(Vector3.one, 0),
            m_VaultMatchTargetStart,
            m_VaultMatchTargetStop);
        }

        if (stateInfo.IsName("Climb"))
        {
            anim.MatchTarget(m_Target, new Quaternion(), AvatarTarget.LeftHand,
            new MatchTargetWeightMask(Vector3.one, 0),
            m_ClimbMatchTargetStart,
            m_ClimbMatchTargetStop);
        }
    }
}
