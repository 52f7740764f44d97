/*
 * Reads player input each frame, turns it into movement, aiming, firing, melee, sprint and taunt
 * values for the AnimStates component, and rotates the character toward the camera's view. Update
 * acts only when the object has no PhotonView or owns its PhotonView. In that case it calls
 * ControlInput to fill private fields, then copies those fields into AnimStates when AssignInput
 * is set. Weapon switches go straight to WeaponControl offline and through a buffered SwitchWeapon
 * RPC online.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class InputControl : MonoBehaviour
{
    /// <summary>
    /// When false, ControlInput still runs, but nothing is written to AnimStates and the character
    /// is not rotated here.
    /// </summary>
    public bool AssignInput;
    AnimStates AS_Script;
    WeaponControl Weap_Script;
    CoverSystemControl Cover_Script;
    [HideInInspector]
    public GameObject cam;

    [HideInInspector]
    public Camera Mcamera;

    Animator anim;

    Health Health_Script;
    /// <summary>
    /// leftfree and Rightfree are copied from CoverSystemControl at the end of Update and read by
    /// the next frame's ControlInput, so horizontal input in cover always sees the previous frame's
    /// side flags.
    /// </summary>
    float v; float H; bool leftfree; bool Rightfree;
    bool Sprint; float turn; bool aim; bool fire; bool melee;

    /// <summary>
    /// lookSpeed in these settings is overwritten by every CharacterLook call (10 or 30), so a
    /// value set in the Inspector does not last once the character turns.
    /// </summary>
    [SerializeField]
    public OtherSettings other = new OtherSettings();

    [HideInInspector]
    public bool isSprint;


    [System.Serializable]
    public class OtherSettings
    {
        public LayerMask aimDetectionLayers;
        public float lookSpeed = 10f;
        public float lookDistance = 30f;
        public bool requireInputForTurn = true;
    }
    private void Start()
    {
        AS_Script = GetComponent<AnimStates>();
        Weap_Script = GetComponent<WeaponControl>();
        anim = GetComponent<Animator>();
        Cover_Script = GetComponent<CoverSystemControl>();
        cam = (GetComponent<GlobalVars>().cam);
        Mcamera = (GetComponent<GlobalVars>().Mcamera);
        Health_Script = GetComponent<Health>();
        if (!GetComponent<PhotonView>())
        {
            cam = (GetComponent<GlobalVars>().cam);
            Mcamera = (GetComponent<GlobalVars>().Mcamera);
        }
        else if (GetComponent<PhotonView>().isMine)
        {
            cam = (GetComponent<GlobalVars>().cam);
            Mcamera = (GetComponent<GlobalVars>().Mcamera);
        }
        
        // Starts AnimStates from a neutral state and releases the virtual Fire1 button before any
        // input is read.
        ResetInputValues();
    }
    void Update()
    {
        // An object whose PhotonView belongs to another client skips this method entirely; only
        // offline objects and the local owner process input.
        if (!GetComponent<PhotonView>())
        {
            if (Health_Script.alive)
            {
                ControlInput();
                if (AssignInput == true)
                {
                    // Moving turns the body toward the camera only outside cover and when no
                    // parkour move is running (ParkourState 0); aiming turns it in any case.
                    if (v != 0 || H != 0)
                    {
                        if (!AS_Script.InCover && anim.GetFloat("ParkourState") == 0)
                        {
                            CharacterLook();
                        }
                    }

                    if (aim == true)
                    {
                        CharacterLook();
                    }

                    AS_Script.Speed = v;
                    AS_Script.Direction = H;
                    AS_Script.Sprint = Sprint;
                    AS_Script.Turn = turn;

                    AS_Script.Aiming = aim;
                    AS_Script.Firing = fire;
                    AS_Script.Fighting = melee;

                    leftfree = Cover_Script.CoverOutLeft;
                    Rightfree = Cover_Script.CoverOutRight;

                }
            }
            else
            {
                // A dead offline player gets the full reset, including the release of Fire1.
                ResetInputValues();
            }
        }
        else if (GetComponent<PhotonView>().isMine)
        {
            if (Health_Script.alive)
            {
                ControlInput();
                if (AssignInput == true)
                {
                    if (v != 0 || H != 0)
                    {
                        if (!AS_Script.InCover && anim.GetFloat("ParkourState") == 0)
                        {
                            CharacterLook();
                        }
                    }

                    if (aim == true)
                    {
                        CharacterLook();
                    }

                    AS_Script.Speed = v;
                    AS_Script.Direction = H;
                    AS_Script.Sprint = Sprint;
                    AS_Script.Turn = turn;

                    AS_Script.Aiming = aim;
                    AS_Script.Firing = fire;
                    AS_Script.Fighting = melee;

                    leftfree = Cover_Script.CoverOutLeft;
                    Rightfree = Cover_Script.CoverOutRight;

                }
            }
            else
            {
                // A dead owned player has its AnimStates values zeroed here without releasing the
                // Fire1 button.
                AS_Script.Speed = 0;
                AS_Script.Direction = 0;
                AS_Script.Sprint = false;
                AS_Script.Turn = 0;
                AS_Script.Aiming = false;
                AS_Script.Firing = false;
                AS_Script.Fighting = false;
            }
        }
    }
    void ControlInput()
    {
        //Control mouse Aiming
        if (UI_Aim.canMouseLook == true)
        {
            // Halves the UI mouse delta, e.g. an xDelta of 6 gives a turn of 3; without mouse look
            // the turn is 0.
            turn = UI_Aim.xDelta / 2;
        }
        else
        {
            turn = 0;
        }

        // With ToggleRun on, both axes are doubled, so a full stick of 1 becomes 2; otherwise they
        // keep the axis's own range.
        if (AS_Script.ToggleRun)
        {
            v = CrossPlatformInputManager.GetAxis("Vertical") * 2;
            if (!Cover_Script.Cover)
            {
                H = CrossPlatformInputManager.GetAxis("Horizontal") * 2;
            }
            else
            {
                // In cover H follows the stick whichever sides are open.
                if (!leftfree && !Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal") * 2;
                }
                if (leftfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal") * 2;
                }
                if (!leftfree && Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal") * 2;
                }
            }
        }
        else
        {
            v = CrossPlatformInputManager.GetAxis("Vertical");
            if (!Cover_Script.Cover)
            {
                H = CrossPlatformInputManager.GetAxis("Horizontal");
            }
            else
            {
                if (!leftfree && !Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal");
                }
                if (leftfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal");
                }
                if (!leftfree && Rightfree)
                {
                    H = CrossPlatformInputManager.GetAxis("Horizontal");
                }
            }
        }

        //Control if Sprinting
        if (CrossPlatformInputManager.GetButtonDown("Sprint"))
        {
            print("Sprint");
            isSprint = !isSprint;
            if (!isSprint)
                CrossPlatformInputManager.SetAxis("Vertical", 0);
        }

        if (CrossPlatformInputManager.GetAxis("Vertical") > 0.9f) //sprint cancled if move back ward
        {
            isSprint = true;
        }
        else
        {
            isSprint = false;
        }
        // OnCheckSprint turns isSprint into the Sprint value that Update sends to AnimStates; e.g.
        // a Vertical axis of 0.95 sets it and 0.5 clears it.
        OnCheckSprint();

        // A roll is allowed only outside a parkour move, and it always drops the character out of
        // cover.
        if (CrossPlatformInputManager.GetButtonDown("Jump") && anim.GetFloat("ParkourState") == 0)
        {
            anim.SetTrigger("Roll");
            Cover_Script.Cover = false;
        }

        //Control if Melee
        if (CrossPlatformInputManager.GetButton("Melee"))
        {
            // Holding Melee clears aggression and faces the camera. If slot 1 is selected it also
            // steps one weapon back; online this goes through an AllBuffered RPC, so clients that
            // join later replay the switch too.
            AS_Script.Aggressive = false;
            melee = true;
            CharacterLook();
            if (Weap_Script.CurrentSlot == 1)
            {
                if (!GetComponent<PhotonView>())
                {
                    Weap_Script.SwitchWeapon(-1);
                }
                else if (GetComponent<PhotonView>().isMine)
                {
                    GetComponent<PhotonView>().RPC("SwitchWeapon", PhotonTargets.AllBuffered, -1);
                }
            }
        }
        else
        {
            melee = false;
        }

        //Control if Slow walk
        if (CrossPlatformInputManager.GetButtonDown("ToggleMovement"))
        {
            AS_Script.ToggleRun = !AS_Script.ToggleRun;
        }

        //make player Unagressif after some time
        if (AS_Script.Aggressive)
        {
            // The IsInvoking check keeps each frame from adding another 15 s call while one is
            // already pending.
            if (!IsInvoking("UnAgresive"))
            {
                Invoke("UnAgresive", 15.0f);
            }
        }
        else
        {
            // CancelInvoke with no name cancels every pending Invoke on this component, the
            // UnAgresive timer included.
            CancelInvoke();
        }

        //Control if fire
        if (CrossPlatformInputManager.GetButton("Fire1") && anim.GetFloat("ParkourState") == 0)
        {
            // aim follows Fire1 being held and is blocked during parkour; the taunt, fire and
            // weapon-switch steps below read it.
            aim = true;
        }
        else
        {
            aim = false;
        }

        //Control if Taunt
        if (Input.GetKey(KeyCode.T) && aim == false)
        {
            // Taunting also needs a LadderControl on the same object and is refused while climbing
            // or in cover; like melee, it moves the character off weapon slot 1.
            if (GetComponent<LadderControl>().isClimbing == false && AS_Script.InCover == false)
            {
                AS_Script.Taunting = true;
                if (Weap_Script.CurrentSlot == 1)
                {
                    if (!GetComponent<PhotonView>())
                    {
                        Weap_Script.SwitchWeapon(-1);
                    }
                    else if (GetComponent<PhotonView>().isMine)
                    {
                        GetComponent<PhotonView>().RPC("SwitchWeapon", PhotonTargets.AllBuffered, -1);
                    }
                }
            }

        }
        else
        {
            AS_Script.Taunting = false;
        }

        //adjust zoom position
        if (AS_Script.Scoped == true)
        {
            // When scoped, the camera is placed at the current gun's bullet spawn point in world
            // space; otherwise it goes back to the origin of its parent.
            Mcamera.transform.position = Weap_Script.CurrentGun.GetComponent<WeaponInfo>().bulletspawn.transform.position;
        }
        else
        {
            Mcamera.transform.localPosition = new Vector3(0, 0, 0);
        }

        //Control if Attack
        if (CrossPlatformInputManager.GetButton("Fire1") && anim.GetFloat("ParkourState") == 0)
        {
            AS_Script.Aggressive = true;
            // The 15 s before the player calms down count from the last shot.
            CancelInvoke("UnAgresive");

            if (aim == false && AS_Script.InCover == false)
            {
                fire = false;
            }
            else
            {
                fire = true;
            }
        }
        else
        {
            fire = false;
        }

        //Control Weapon Switching
        if (aim == false && anim.GetFloat("BZWep") == 0)
        {
            // Weapon changes are ignored while aiming or while the BZWep animator parameter is
            // non-zero; scrolling up or NextWeapon steps +1, and scrolling down steps -1.
            int next = 1;
            int previous = -1;
            if (!GetComponent<PhotonView>())
            {
                if (CrossPlatformInputManager.GetButtonDown("NextWeapon") || Input.GetAxis("Mouse ScrollWheel") > 0f)
                {
                    Weap_Script.SwitchWeapon(next);
                }
                if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                {
                    Weap_Script.SwitchWeapon(previous);
                }
            }
            else if (GetComponent<PhotonView>().isMine)
            {
                if (CrossPlatformInputManager.GetButtonDown("NextWeapon") || Input.GetAxis("Mouse ScrollWheel") > 0f)
                {
                    GetComponent<PhotonView>().RPC("SwitchWeapon", PhotonTargets.AllBuffered, next);
                }
                if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                {
                    GetComponent<PhotonView>().RPC("SwitchWeapon", PhotonTargets.AllBuffered, previous);
                }
            }
        }
    }

    //Smothly Look to moved Direction
    public void CharacterLook()
    {
            // No turning happens while the animator's Slide bool is set, which ParkourDetecter
            // drives from its ground ray.
            if (!anim.GetBool("Slide"))
            {
                if (aim)
                {
                    other.lookSpeed = 30;
                }
                else
                {
                    other.lookSpeed = 10;
                }
                // The target is a point lookDistance units (30 by default) ahead of the camera's
                // parent. Zeroing the rotation's x and z drops pitch and roll, so the body turns
                // only about the vertical axis.
                var Lookdir = Mcamera.transform.parent.position + Mcamera.transform.parent.forward * other.lookDistance;
                var look = Quaternion.LookRotation(Lookdir - transform.position);
                look.x = 0;
                look.z = 0;
                // Each frame closes a deltaTime × lookSpeed share of the gap: at 60 fps that is
                // about 0.17 of the remaining angle when walking (10) and 0.5 when aiming (30).
                var toRotation = Quaternion.Lerp(transform.rotation, look, Time.deltaTime * other.lookSpeed);
                transform.rotation = toRotation;
            }
    }
    void UnAgresive()
    {
        AS_Script.Aggressive = false;
    }
    /// <summary>
    /// While sprinting, aggression is cleared and the virtual Vertical axis is forced to 1.
    /// </summary>
    void OnCheckSprint()
    {
        if (isSprint)
        {
            AS_Script.Aggressive = false;
            Sprint = true;
            CrossPlatformInputManager.SetAxis("Vertical", 1);
        }
        else
        {
            Sprint = false;
        }
    }

    /// <summary>
    /// Zeros every AnimStates input value and releases the virtual Fire1 button, so a held press
    /// does not carry into the next state.
    /// </summary>
    void ResetInputValues()
    {
        AS_Script.Speed = 0;
        AS_Script.Direction = 0;
        AS_Script.Sprint = false;
        AS_Script.Turn = 0;
        AS_Script.Aiming = false;
        AS_Script.Firing = false;
        AS_Script.Fighting = false;
        CrossPlatformInputManager.SetButtonUp("Fire1");
    }
}
