/*
 * Each frame, decides which of two guns (pistol or rifle) the character holds, fires it when the
 * animator allows, and poses both guns through IK hand targets. Update runs firing first, then
 * posing, then recoil. A shot's recoil offset therefore moves the aim anchors in the same frame,
 * and GunPositioning reads them on the next. A shot raycasts from the held gun's muzzle and routes
 * the hit by tag or component to damage, kill credit, physics pushes or surface decals. It uses
 * local instantiation, or, when a PhotonView is present, network instantiation and RPCs. The held
 * gun's WeaponInfo holds the ammo, fire timer and recoil state that all these steps share.
 */
using UnityEngine;

public class WeaponControl : Photon.MonoBehaviour
{



    /// <summary>
    /// Fist hit objects that FistOn and FistOff switch on and off together.
    /// </summary>
    public GameObject[] FistDamage;
    /// <summary>
    /// Slot 0 means the pistol is in hand and slot 1 the rifle. The range only limits the
    /// inspector: SwitchWeapon can raise the value to 2 until GunPositioning wraps it back to 0.
    /// </summary>
    [Range(0, 1)]
    public int CurrentSlot;


    /// <summary>
    /// Both guns are reassigned from CurrentSlot every Update, so any value set from outside lasts
    /// only until the next frame.
    /// </summary>
    public GameObject CurrentGun;

    public GameObject HolsterGun;
    public Transform HandPos;
    public Transform WeaponParent;


    /// <summary>
    /// While true, FireDetect is skipped entirely and aiming poses use the blocked anchors instead
    /// of the aim anchors.
    /// </summary>
    public bool BlockedAim = false;



    /// <summary>
    /// Rifle pose anchors, snapped or lerped to by GunPositioning. The aim and blind-fire anchors
    /// also get their local position overwritten by GunRecoil.
    /// </summary>
    [Header("Rifle")]
    public Transform Rifle;
    public Transform RiflePlaceHip;
    public Transform RiflePlaceHolster;
    public Transform RiflePlaceAimLHS;
    public Transform RiflePlaceAimRHS;
    public Transform RiflePlaceBlindFire;
    public Transform RiflePlaceBlindFireLHS;




    /// <summary>
    /// Pistol pose anchors. Only the pistol has a separate cover pose; the aim and blind-fire
    /// anchors are overwritten by GunRecoil as well.
    /// </summary>
    [Header("Pistol")]
    public Transform Pistol;
    public Transform PistolPlaceHip;
    public Transform PistolPlaceHolster;
    public Transform PistolPlaceAimLHS;
    public Transform PistolPlaceAimRHS;
    public Transform PistolPlaceCover;
    public Transform PistolPlaceBlindFire;
    public Transform PistolPlaceBlindFireLHS;


    /// <summary>
    /// Shared by both guns when an aim is blocked, one anchor per shoulder side.
    /// </summary>
    [Header("Block Pose")]
    public Transform BlockedPos;
    public Transform BlockedPosLHS;


    /// <summary>
    /// Spawned at the muzzle on each shot. Networked play instantiates it through PhotonNetwork by
    /// its name, so the name must resolve to a network-loadable prefab.
    /// </summary>
    public GameObject MuzzleFlash;
    /// <summary>
    /// Scratch value, reloaded from the held gun's Damage before each hit that uses it.
    /// </summary>
    private float damage = default;
    public GameObject hitEffect;

    public GameObject missEffect;

    /// <summary>
    /// Surface effect prefabs picked by the hit collider's SurfaceType. Colliders without one get
    /// missEffect.
    /// </summary>
    public GameObject BrickEffect;
    public GameObject MetalEffect;
    public GameObject woodEffect;
    public GameObject waterEffect;

    public GameObject glassEffect;
    public GameObject dirtEffect;

    private IKControl IK_Script;
    private AnimStates AS_Script;

    private Animator anim;

    [Header("FiringSetting")]
    public float AudioVolume = 1f;
    public float hitEffectDestroyTime = 1;
    public string hitEffectTag = "HitBox";
    /// <summary>
    /// Lifetime for offline muzzle flashes, decals and most hit effects; enemy hit effects use a
    /// fixed 0.3 instead.
    /// </summary>
    public float missEffectDestroyTime = 1;
    public float timeToDestroyAfterHitting = 0.5f;

    /// <summary>
    /// Caches components from this same GameObject. Every per-frame method uses them without null
    /// checks, so the character needs AnimStates, IKControl and Animator.
    /// </summary>
    void Awake()
    {
        AS_Script = GetComponent<AnimStates>();
        IK_Script = GetComponent<IKControl>();
        anim = GetComponent<Animator>();


    }

    void Update()
    {




        // Slot 0 holsters the rifle and holds the pistol; slot 1 does the reverse. Any other value
        // assigns neither, so the previous frame's guns stay until the slot is wrapped.
        if (CurrentSlot == 0)
        {
            HolsterGun = Rifle.gameObject;
            CurrentGun = Pistol.gameObject;
        }
        if (CurrentSlot == 1)
        {
            CurrentGun = Rifle.gameObject;
            HolsterGun = Pistol.gameObject;
        }

        // Firing runs before posing, so recoil added by this frame's shot is written to the
        // anchors by GunRecoil later in the same frame.
        if (!BlockedAim)
        {
            FireDetect();
        }

        GunPositioning();
        GunRecoil();
    }


    /// <summary>
    /// Places the holstered gun and sets the animator's rifle flag. It then poses the held gun and
    /// gives IKControl its hand targets, chosen by animation curves, aiming, shoulder side, cover
    /// and firing state.
    /// </summary>
    private void GunPositioning()
    {

        if (CurrentSlot == 0)
        {
            HolsterGun.transform.position = RiflePlaceHolster.position;
            HolsterGun.transform.rotation = RiflePlaceHolster.rotation;


            // Slot 0 holds the pistol, so the animator's rifle flag is cleared.
            anim.SetBool("RIFLE", false);
        }
        if (CurrentSlot == 1)
        {
            HolsterGun.transform.position = PistolPlaceHolster.position;
            HolsterGun.transform.rotation = PistolPlaceHolster.rotation;

            anim.SetBool("RIFLE", true);
        }


        // Wraps a slot pushed past 1 back to 0. This runs after this frame's holster placement, so
        // the new pairing applies from the next Update. Example: slot 1 plus a change of 1 gives
        // 2, which wraps to 0, the pistol.
        if (CurrentSlot > 1) CurrentSlot = 0;







        // While either animator curve is above 0.1, IK is switched off and the gun is copied onto
        // HandPos each frame, so the hand's animation carries it.
        if (anim.GetFloat("BZWep") > 0.1f || anim.GetFloat("ParkourState") > 0.1f)
        {
            IK_Script.ikActive = false;

         CurrentGun.transform.position =   HandPos.position ;
         CurrentGun.transform.rotation = HandPos.rotation;
        }

        else
        {


            IK_Script.ikActive = true;

           
            // Aiming: RHS picks the right-shoulder hand targets and anchors; otherwise the _L
            // targets and LHS anchors are used.
            if (AS_Script.Aiming)
            {







                if (AS_Script.RHS)
                {





                    // The pistol's aim pose is copied straight from its anchor each frame, while
                    // the blocked pose is approached gradually.
                    if (CurrentSlot == 0)
                    {
                        if (BlockedAim)
                        {
                            IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_R;
                            IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;


                            // Lerping by deltaTime * 14 closes a share of the gap each frame. At
                            // 60 fps that is about 0.23 of the remaining distance, and rotation at
                            // 10 is about 0.17. Below 14 fps the factor reaches 1, and Lerp's
                            // clamping makes it a snap.
                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, BlockedPos.position, Time.deltaTime * 14);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, BlockedPos.rotation, Time.deltaTime * 10);
                        }

                        else
                        {
                            IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_R;
                            IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;


                            CurrentGun.transform.position = PistolPlaceAimRHS.position;
                            CurrentGun.transform.rotation = PistolPlaceAimRHS.rotation;


                        }

                        




                    }
                    if (CurrentSlot == 1)
                    {

                        if (BlockedAim)
                        {
                            IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_R;
                            IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;


                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, BlockedPos.position, Time.deltaTime * 14);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, BlockedPos.rotation, Time.deltaTime * 10);
                        }

                        else
                        {

                            IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_R;
                            IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;


                            // Unlike the pistol, the rifle's aim pose is lerped, so the recoil
                            // offset on its anchor is smoothed rather than copied directly.
                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, RiflePlaceAimRHS.position, Time.deltaTime * 14);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, RiflePlaceAimRHS.rotation, Time.deltaTime * 10);
                        }






                    }
                }



                else
                {


                    // Left-shoulder aim mirrors the right-shoulder branch, using the _L hand
                    // targets and the LHS or BlockedPosLHS anchors.
                    if (CurrentSlot == 0)
                    {
                        if (BlockedAim)
                        {
                            IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_L;
                            IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_L;


                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, BlockedPosLHS.position, Time.deltaTime * 14);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, BlockedPosLHS.rotation, Time.deltaTime * 10);
                        }

                        else
                        {

                            IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_L;
                            IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_L;


                            CurrentGun.transform.position = PistolPlaceAimLHS.position;
                            CurrentGun.transform.rotation = PistolPlaceAimLHS.rotation;
                        }






                    }
                    if (CurrentSlot == 1)
                    {

                        if (BlockedAim)
                        {
                            IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_L;
                            IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_L;


                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, BlockedPosLHS.position, Time.deltaTime * 14);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, BlockedPosLHS.rotation, Time.deltaTime * 10);
                        }

                        else
                        {
                            IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_L;
                            IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_L;


                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, RiflePlaceAimLHS.position, Time.deltaTime * 14);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, RiflePlaceAimLHS.rotation, Time.deltaTime * 10);
                        }
                    }
                }



            }


            else
            {
                // Not aiming: the pose depends on the cover and firing flags. When firing outside
                // cover, none of the branches below writes the gun's transform or the IK targets.
                if (CurrentSlot == 0)
                {

                    if (!AS_Script.InCover && !AS_Script.Firing)
                    {

                        // Hip pistol: only the right hand gets a target and the left target is
                        // cleared.
                        IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;

                        CurrentGun.transform.position = PistolPlaceHip.position;
                        CurrentGun.transform.rotation = PistolPlaceHip.rotation;

                      

                        IK_Script.leftHandObj = null;

                    }

                    if (AS_Script.InCover && !AS_Script.Firing)
                    {
                        IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;
                        IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_R;

                        CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, PistolPlaceCover.position, Time.deltaTime * 15);
                        CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, PistolPlaceCover.rotation, Time.deltaTime * 10);
                    }


                    // Blind fire from cover uses the muzzle anchor only while AnimStates.allowFire
                    // is set; otherwise the gun eases back to the cover pose.
                    if (AS_Script.InCover && AS_Script.Firing && AS_Script.RHS)
                    {
                        IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;
                        IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_R; ;

                        if (GetComponent<AnimStates>().allowFire)
                        {
                            CurrentGun.transform.position = PistolPlaceBlindFire.position;
                            CurrentGun.transform.rotation = PistolPlaceBlindFire.rotation;
                        }

                        else
                        {
                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, PistolPlaceCover.position, Time.deltaTime * 15);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, PistolPlaceCover.rotation, Time.deltaTime * 10);
                        }



                    }


                    // The left side of cover uses the _L targets for both hands and the mirrored
                    // blind-fire anchor.
                    if (AS_Script.InCover && AS_Script.Firing && !AS_Script.RHS)
                    {
                        IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_L;
                        IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_L;

                        if (GetComponent<AnimStates>().allowFire)
                        {
                            CurrentGun.transform.position = PistolPlaceBlindFireLHS.position;
                            CurrentGun.transform.rotation = PistolPlaceBlindFireLHS.rotation;
                        }

                        else
                        {
                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, PistolPlaceCover.position, Time.deltaTime * 15);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, PistolPlaceCover.rotation, Time.deltaTime * 10);
                        }

                    }
                }

                // The rifle has no cover anchor: in cover it eases to the hip pose instead, and
                // both hands are always given targets.
                if (CurrentSlot == 1)
                {
                    if (!AS_Script.InCover && !AS_Script.Firing)
                    {
                        IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_R;
                        IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;

                        CurrentGun.transform.position = RiflePlaceHip.position;
                        CurrentGun.transform.rotation = RiflePlaceHip.rotation;
                    }

                    if (AS_Script.InCover && !AS_Script.Firing)
                    {
                        IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_R;
                        IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;


                        CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, RiflePlaceHip.position, Time.deltaTime * 15);
                        CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, RiflePlaceHip.rotation, Time.deltaTime * 10);
                    }


                    if (AS_Script.InCover && AS_Script.Firing && AS_Script.RHS)
                    {
                        IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_R;
                        IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_R;


                        if (GetComponent<AnimStates>().allowFire)
                        {
                            CurrentGun.transform.position = RiflePlaceBlindFire.position;
                            CurrentGun.transform.rotation = RiflePlaceBlindFire.rotation;
                        }

                        else
                        {
                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, RiflePlaceHip.position, Time.deltaTime * 15);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, RiflePlaceHip.rotation, Time.deltaTime * 10);
                        }


                    }

                    if (AS_Script.InCover && AS_Script.Firing && !AS_Script.RHS)
                    {
                        IK_Script.leftHandObj = CurrentGun.GetComponent<WeaponInfo>().LeftHand_L;
                        IK_Script.rightHandObj = CurrentGun.GetComponent<WeaponInfo>().RightHand_L;


                        if (GetComponent<AnimStates>().allowFire)
                        {
                            CurrentGun.transform.position = RiflePlaceBlindFireLHS.position;
                            CurrentGun.transform.rotation = RiflePlaceBlindFireLHS.rotation;
                        }

                        else
                        {
                            CurrentGun.transform.position = Vector3.Lerp(CurrentGun.transform.position, RiflePlaceHip.position, Time.deltaTime * 15);
                            CurrentGun.transform.rotation = Quaternion.Lerp(CurrentGun.transform.rotation, RiflePlaceHip.rotation, Time.deltaTime * 10);
                        }

                    }
                }



            }

        }



    }



    /// <summary>
    /// Can also arrive as a Photon RPC; it is ignored while aiming. A negative step from slot 0
    /// becomes +1, so -1 goes 0→1 and 1→0. A step of +1 from 1 gives 2, which GunPositioning wraps
    /// to 0.
    /// </summary>
    [PunRPC]
    public void SwitchWeapon(int changeValue)
    {

        if (!AS_Script.Aiming)
        {
            if (changeValue < 0 && CurrentSlot == 0) changeValue = 1;

            CurrentSlot += changeValue;
            anim.SetTrigger("SwitchWeapon");
        }
    }



    /// <summary>
    /// Enables every fist damage object; FistOff below disables them the same way.
    /// </summary>
    public void FistOn()
    {
        foreach (GameObject item in FistDamage)
        {
            item.SetActive(true);
        }

    }

    public void FistOff()
    {
        foreach (GameObject item in FistDamage)
        {
            item.SetActive(false);
        }
    }


    /// <summary>
    /// Fires at most once per fireRate while the animator's FireFree curve is above 0.5. The shot
    /// comes from firing or firingPhoton, while ammo, cooldown, sound and recoil are kept here on
    /// the held gun's WeaponInfo.
    /// </summary>
    void FireDetect()
    {

        if (anim.GetFloat("FireFree") > 0.5f)
        {

            // nextFire is an absolute Time.time. Example: fireRate 0.1 and a shot at 5.0 give 5.1,
            // so the next shot comes on the first frame after 5.1.
            if (Time.time > CurrentGun.GetComponent<WeaponInfo>().nextFire)
            {

                // The hit is resolved before ammo is decremented below. With AmmoLeft 1 the shot
                // still lands and the count reaches 0; the next attempt plays the empty clip.
                if (CurrentGun.GetComponent<WeaponInfo>().AmmoLeft > 0)
                {


                    // The branch depends only on whether a PhotonView exists, not on ownership.
                    // firingPhoton does nothing for a copy owned elsewhere, yet the recoil, spray,
                    // ammo and sound steps here still run for it.
                    if (!GetComponent<PhotonView>())
                    {
                        firing();
                        // Each shot moves the recoil value further negative by recoilAmount;
                        // GunRecoil turns this into a positive X offset.
                        CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos -= CurrentGun.GetComponent<WeaponInfo>().recoilAmount;

                        CurrentGun.GetComponent<WeaponInfo>().BulletSpray();
                    }

                    else
                    {



                        firingPhoton();
                        CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos -= CurrentGun.GetComponent<WeaponInfo>().recoilAmount;

                        CurrentGun.GetComponent<WeaponInfo>().BulletSpray();
                    }
                }




                else
                {


                    // With no ammo the recoil is damped toward 0 here and again by the step at the
                    // end of this method, so it is damped twice on that frame.
                    CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos = Mathf.SmoothDamp(CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, ref CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPosV, CurrentGun.GetComponent<WeaponInfo>().recoilRecoverTime);



                }


                if (CurrentGun.GetComponent<WeaponInfo>().AmmoLeft > 0)
                {

                    CurrentGun.GetComponent<WeaponInfo>().nextFire = Time.time + CurrentGun.GetComponent<WeaponInfo>().fireRate;
                    AudioSource.PlayClipAtPoint(CurrentGun.GetComponent<WeaponInfo>().gunShot, transform.position, AudioVolume);

                    CurrentGun.GetComponent<WeaponInfo>().AmmoLeft -= 1;
                }

                else
                {
                    // The cooldown is also set on an empty trigger, so the click repeats at the
                    // fire rate instead of every frame.
                    CurrentGun.GetComponent<WeaponInfo>().nextFire = Time.time + CurrentGun.GetComponent<WeaponInfo>().fireRate;
                    AudioSource.PlayClipAtPoint(CurrentGun.GetComponent<WeaponInfo>().EmptyShot, transform.position, 1f);






                }

            }


        }
        else
        {
            // Once FireFree drops to 0.5 or below, XRotation and YRotation on the gun's WeaponInfo
            // go back to 0.
            CurrentGun.GetComponent<WeaponInfo>().XRotation = 0;
            CurrentGun.GetComponent<WeaponInfo>().YRotation = 0;
        }



        // Runs on every frame that FireDetect runs, easing the recoil to 0 over about
        // recoilRecoverTime. While BlockedAim skips FireDetect, the value is held where it was.
        CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos = Mathf.SmoothDamp(CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, ref CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPosV, CurrentGun.GetComponent<WeaponInfo>().recoilRecoverTime);


    }


    /// <summary>
    /// Sets all eight aim and blind-fire anchors to local (-currentRecoilZPos, 0, 0), replacing
    /// their whole local position. Example: recoilAmount 0.05 and two quick shots leave -0.1, so
    /// each anchor sits 0.1 along its parent's X axis. Hip, holster, cover and blocked anchors are
    /// untouched.
    /// </summary>
    void GunRecoil()
    {


        if (CurrentGun != null)
        {
            RiflePlaceAimLHS.transform.localPosition = new Vector3(-CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, 0);
            RiflePlaceAimRHS.transform.localPosition = new Vector3(-CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, 0);
            PistolPlaceAimLHS.transform.localPosition = new Vector3(-CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, 0);
            PistolPlaceAimRHS.transform.localPosition = new Vector3(-CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, 0);
            RiflePlaceBlindFireLHS.transform.localPosition = new Vector3(-CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, 0);
            RiflePlaceBlindFire.transform.localPosition = new Vector3(-CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, 0);
            PistolPlaceBlindFireLHS.transform.localPosition = new Vector3(-CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, 0);
            PistolPlaceBlindFire.transform.localPosition = new Vector3(-CurrentGun.GetComponent<WeaponInfo>().currentRecoilZPos, 0, 0);
        }

    }

    /// <summary>
    /// Offline shot: a local muzzle flash, a report to the GameController singleton, then one
    /// raycast from the muzzle along its forward axis, with the hit routed by tag and component.
    /// </summary>
    void firing()
    {



        GameObject MuzzleFlashInstance = Instantiate(MuzzleFlash, CurrentGun.GetComponent<WeaponInfo>().bulletspawn.position, CurrentGun.GetComponent<WeaponInfo>().bulletspawn.rotation);
        Destroy(MuzzleFlashInstance, missEffectDestroyTime);

        GameController.Instance.OnUpdateBulletFire(true);



        Ray ray = new Ray(CurrentGun.GetComponent<WeaponInfo>().bulletspawn.position, CurrentGun.GetComponent<WeaponInfo>().bulletspawn.forward);
        RaycastHit hit;


        // No distance or layer mask is given, so the first collider on the default raycast layers
        // is hit at any range.
        if (Physics.Raycast(ray, out hit))
        {


            // Enemies are checked in a separate if. An Enemy collider also goes through the chain
            // below, and without a Hitmark or aircraft match it also gets a push and a decal.
            if (hit.collider.CompareTag("Enemy") && hit.collider.GetComponent<EnemyDemageManager>())
            {
                GameObject HitEffectInstance = Instantiate(hitEffect, hit.point, transform.rotation);
                // Enemy hit effects use a fixed 0.3 second lifetime rather than
                // missEffectDestroyTime.
                Destroy(HitEffectInstance, 0.3f);
                damage = CurrentGun.GetComponent<WeaponInfo>().Damage;
                hit.collider.GetComponent<EnemyDemageManager>().ApplyDamage(damage);

            }
            // Also independent: a car collider takes damage here and can still match a branch
            // below.
            if (hit.collider.GetComponent<CarHealth>())
            {


                damage = CurrentGun.GetComponent<WeaponInfo>().Damage;
                hit.collider.GetComponent<CarHealth>().Takedamage(damage);

            }

            // Civilian hits ignore the gun's damage and apply a flat 1000 while the target is
            // alive, reaching its health through the collider's Hitmark.
            if (hit.collider.CompareTag("Civilian"))
            {

                GameObject HitEffectInstance = Instantiate(hitEffect, hit.point, transform.rotation);
                Destroy(HitEffectInstance, missEffectDestroyTime);


                if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.alive)
                {
                    hit.collider.GetComponent<Hitmark>().HealthScript.Takedamage(1000f);

                }
            }


            else if (hit.collider.CompareTag("Head"))
            {
                // Head colliders go through GetHeadShot.OnHeadShot, which takes no damage
                // argument, so the gun's Damage is not passed.
                GameObject HitEffectInstance = Instantiate(hitEffect, hit.point, transform.rotation);
                Destroy(HitEffectInstance, missEffectDestroyTime);

                if (hit.collider.gameObject.GetComponent<GetHeadShot>().healthScript.alive)
                {

                    hit.collider.gameObject.GetComponent<GetHeadShot>().OnHeadShot();
                }
            }


            else if (hit.collider.gameObject.GetComponent<Hitmark>())
            {

                // Skips hitboxes that belong to the shooter, whose Hitmark points back at this
                // GameObject.
                if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject != this.gameObject)
                {


                    GameObject HitEffectInstance = Instantiate(hitEffect, hit.point, transform.rotation);
                    Destroy(HitEffectInstance, missEffectDestroyTime);


                    if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.alive)
                    {
                        damage = CurrentGun.GetComponent<WeaponInfo>().Damage;

                        // Networked targets receive the damage as a buffered RPC to all clients.
                        // Players joining later are then also sent it. Takedamage's headshot flag
                        // (false) goes with the damage. Unnetworked targets are damaged directly.
                        // Hitbox DamageMultiplier is added to the base damage, not multiplied.
                        if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>())
                            hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier, false);

                        else hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.Takedamage(damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier);


                        // Health is read right after the damage call; 1 or less counts as a kill
                        // for this character's UIControl.
                        if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.health<=1)
                        {
                            GetComponent<UIControl>().GotAKill();
                        }
                    }


                }
            }

            else   if (hit.collider.gameObject.GetComponent<SelnoRel.AircraftController>())
            {
                print("here1");
            damage = CurrentGun.GetComponent<WeaponInfo>().Damage;

                // The aircraft takes integer damage, and the cast truncates, so 12.7 becomes 12.
                hit.collider.gameObject.GetComponent<SelnoRel.AircraftController>().ApplyDamage((int)damage);
            }
            else if (hit.collider)
            {

                // Only non-kinematic bodies are pushed, with a fixed force of 500 along the line
                // from the shooter to the hit object's origin, not along the ray.
                if (hit.collider.gameObject.GetComponent<Rigidbody>())
                {
                    if (!hit.collider.gameObject.GetComponent<Rigidbody>().isKinematic)
                    {
                        Vector3 AwayDir = hit.transform.position - transform.position;

                
                        AwayDir = AwayDir.normalized;
                        hit.rigidbody.AddForce(AwayDir * 500);
                    }

                }

                // Decals are lifted 0.01 along the surface normal and face out from it, so they
                // sit just above the surface rather than inside it.
                if (!hit.collider.GetComponent<SurfaceType>())
                {
                    GameObject DecalInstance = Instantiate(missEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));

                    Destroy(DecalInstance, missEffectDestroyTime);
                }




                else
                {

                    // TypeOfSurface holds one value, so at most one of these checks matches; a
                    // value outside the six listed spawns no decal.
                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.brick)
                    {
                        GameObject DecalInstance = Instantiate(BrickEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));

                        Destroy(DecalInstance, missEffectDestroyTime);

                    }

                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.metal)
                    {

                        GameObject DecalInstance = Instantiate(MetalEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));

                        Destroy(DecalInstance, missEffectDestroyTime);
                    }

                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.wood)
                    {
                        GameObject DecalInstance = Instantiate(woodEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));

                        Destroy(DecalInstance, missEffectDestroyTime);
                    }

                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.water)
                    {

                        GameObject DecalInstance = Instantiate(waterEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));

                        Destroy(DecalInstance, missEffectDestroyTime);
                    }


                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.glass)
                    {
                        GameObject DecalInstance = Instantiate(glassEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));

                        Destroy(DecalInstance, missEffectDestroyTime);
                    }

                    if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.dirt)
                    {
                        GameObject DecalInstance = Instantiate(dirtEffect, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal));

                        Destroy(DecalInstance, missEffectDestroyTime);
                    }


                }




            }




        }




    }







    /// <summary>
    /// Networked shot, carried out only by the owner of this PhotonView. Effects are
    /// network-instantiated by prefab name and are not destroyed here. It handles cars, Hitmark
    /// targets and everything else, with no enemy, civilian, headshot or aircraft branch and no
    /// GameController report.
    /// </summary>
    void firingPhoton()
    {



        if (GetComponent<PhotonView>().isMine)
        {



            // The muzzle flash is network-instantiated so that other clients see it too.
            GameObject MuzzleFlashInstance = PhotonNetwork.Instantiate(MuzzleFlash.name, CurrentGun.GetComponent<WeaponInfo>().bulletspawn.position, CurrentGun.GetComponent<WeaponInfo>().bulletspawn.rotation, 0);





            Ray ray = new Ray(CurrentGun.GetComponent<WeaponInfo>().bulletspawn.position, CurrentGun.GetComponent<WeaponInfo>().bulletspawn.forward);
            RaycastHit hit;


            if (Physics.Raycast(ray, out hit))
            {

                if (hit.collider.GetComponent<CarHealth>())
                {
                    damage = CurrentGun.GetComponent<WeaponInfo>().Damage;



                    // The car is damaged through an RPC on the collider's own PhotonView, buffered
                    // for all clients, carrying only the gun's damage.
                    hit.collider.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, damage);

                }



                // As in firing, the car check is separate, so a car collider also reaches the
                // if/else below.
                if (hit.collider.gameObject.GetComponent<Hitmark>())
                {

                    if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject != this.gameObject)
                    {



                        GameObject HitEffectInstance = PhotonNetwork.Instantiate(hitEffect.name, hit.point, transform.rotation, 0);





                        if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.alive)
                        {
                            damage = CurrentGun.GetComponent<WeaponInfo>().Damage;

                            if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>())
                                hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<PhotonView>().RPC("Takedamage", PhotonTargets.AllBuffered, damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier, false);

                            else hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.Takedamage(damage + hit.collider.gameObject.GetComponent<Hitmark>().DamageMultiplier);


                            // Same kill rule as the offline shot: health of 1 or less after the
                            // damage call credits a kill.
                            if (hit.collider.gameObject.GetComponent<Hitmark>().HealthScript.health <= 1 && GetComponent<PhotonView>().isMine)
                            {
                                GetComponent<UIControl>().GotAKill();
                            }
                        }


                    }
                }



                else
                {
                    // Any body on the hit object is pushed here, kinematic or not, with the same
                    // 500 force directed away from the shooter.
                    if (hit.collider.gameObject.GetComponent<Rigidbody>())
                    {
                        Vector3 AwayDir = hit.transform.position - transform.position;

                        AwayDir = AwayDir.normalized;
                        hit.rigidbody.AddForce(AwayDir * 500);
                    }

                    // Decals are network-instantiated with the same 0.01 lift and normal-facing
                    // rotation as offline.
                    if (!hit.collider.GetComponent<SurfaceType>())
                    {
                        GameObject DecalInstance = PhotonNetwork.Instantiate(missEffect.name, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal), 0);
                    }




                    else
                    {

                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.brick)
                        {
                            GameObject DecalInstance = PhotonNetwork.Instantiate(BrickEffect.name, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal), 0);

                        }

                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.metal)
                        {

                            GameObject DecalInstance = PhotonNetwork.Instantiate(MetalEffect.name, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal), 0);
                        }

                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.wood)
                        {
                            GameObject DecalInstance = PhotonNetwork.Instantiate(woodEffect.name, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal), 0);
                        }

                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.water)
                        {

                            GameObject DecalInstance = PhotonNetwork.Instantiate(waterEffect.name, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal), 0);
                        }


                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.glass)
                        {
                            GameObject DecalInstance = PhotonNetwork.Instantiate(glassEffect.name, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal), 0);
                        }

                        if (hit.collider.GetComponent<SurfaceType>().TypeOfSurface == Surface.dirt)
                        {
                            GameObject DecalInstance = PhotonNetwork.Instantiate(dirtEffect.name, hit.point + (hit.normal * 0.01f), Quaternion.LookRotation(hit.normal), 0);
                        }


                    }




                }

            }




        }
    }





}
