/*
 * Moves the player from cover to cover. OnSetupNextCover takes freshCoverInfo as the next cover
 * and handles the previous cover's entry and exit types. It then starts two coroutines: one adds
 * an AnimatorMove component after a wait, and the other walks a NavMeshAgent to the cover while
 * feeding animation values, then removes that component and triggers the cover's entry mode. The
 * camera uses cover-to-cover offsets during the move and default offsets after it. Waits are
 * chosen by the previous cover's exit type, and speeds by the next cover's moveBehavior.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Y and Z are written into the camera's CamReposition default offsets.
/// </summary>
[System.Serializable]
public class CameraPositionInfo
{
    public float Y;
    public float Z;
}
/// <summary>
/// AgentWait delays the NavMesh walk and MoveWait delays adding AnimatorMove; both apply only when
/// the player is already in cover.
/// </summary>
[System.Serializable]
public class WaitInfo
{
    public float AgentWait;
    public float MoveWait;
}
/// <summary>
/// AgentSpeed goes to the NavMeshAgent and AnimationSpeed to AnimStates.Speed while walking.
/// </summary>
[System.Serializable]
public class MoveInfo
{
    public float AgentSpeed;
    public float AnimationSpeed;
}

public class PlayerCoverManager : MonoBehaviour
{
    [Header("\t Camera Positions Setup")]
    public CameraPositionInfo defaultPositionInfo;
    public CameraPositionInfo coverToCoverPositionInfo;

    [Header("\r Fresh Cover Info")]
    public CoverInfo freshCoverInfo;
    
    [Header("\t Wait Setup")]
    public WaitInfo NormalWait;
    public WaitInfo VaultWait;
    [Header("\t Move Setup")]
    public MoveInfo NormalMove;
    public MoveInfo MediumMove;
    public MoveInfo FastMove;


    private NavMeshAgent agent;
    private CharacterController characterController;
    private CoverInfo previousCover;
    private CoverInfo nextCover;

    private float remainingDistance;
    private bool isFirstTime;
    private Vector2 smoothDeltaPosition = Vector2.zero;
    private Vector2 velocity = Vector2.zero;

    private AnimStates animStates;
    private AnimatorMove animMove;
    private CoverSystemControl coverSystemControl;

    void Awake()
    {
        agent = GetComponent<NavMeshAgent>();
        characterController = GetComponent<CharacterController>();
        animStates = GetComponent<AnimStates>();
        coverSystemControl = GetComponent<CoverSystemControl>();
    }
    // Use this for initialization
    void Start()
    {
        isFirstTime = true;
        // The agent stays disabled until OnNavMeshMove. With updatePosition off it only plans the
        // path and does not move the transform.
        agent.enabled = false;
        agent.updatePosition = false;
    }
    /// <summary>
    /// freshCoverInfo must be set before the call; it is consumed and cleared. The previous call's
    /// nextCover becomes previousCover, so on the first call there is no previous cover and the
    /// exit handling is skipped.
    /// </summary>
    public void OnSetupNextCover()
    {
        previousCover = nextCover;
        nextCover = freshCoverInfo;
        remainingDistance = CalculateDistance;
        nextCover.isTakeCovered = true;
        nextCover.selectedEffect.SetActive(true);
        freshCoverInfo = null;

        if(previousCover != null)
        {
            previousCover.selectedEffect.SetActive(false);
            previousCover.OnChangeNextCoverStatus(false);
            if (previousCover.enterType == EnterType.Normal)
            {
                // When the previous cover was entered normally, the player is nudged half a unit
                // forward before leaving it.
                transform.position += transform.forward * 0.5f;
            }
            if(previousCover.exitType == ExitType.Vault)
            {
                // A vault exit holds the Climb virtual button for one second, starting half a
                // second later.
                StartCoroutine(OnVaultWait());
            }
        }
        coverSystemControl.CloseCall = false;
        coverSystemControl.Cover = false;
        animStates.Aggressive = false;       
        animStates.climbHight = nextCover.ClimbHight;
        // Cover-to-cover camera offsets stay in effect until MoveToNextPoint restores the defaults
        // after arrival.
        OnSetDefaultValues(coverToCoverPositionInfo.Y, coverToCoverPositionInfo.Z);
        StartCoroutine(MoveToNextPoint());
        StartCoroutine(MoveWait()); 
    }
    private IEnumerator OnVaultWait()
    {
        yield return new WaitForSeconds(0.5f);
        CrossPlatformInputManager.SetButtonDown("Climb");
        yield return new WaitForSeconds(1f);
        CrossPlatformInputManager.SetButtonUp("Climb");
    }
    private IEnumerator MoveWait()
    {
        if (animStates.InCover)
        {
            // When the player is in cover, previousCover must be set because its exit type picks
            // the wait. Out of cover, AnimatorMove is added at once.
            yield return new WaitForSeconds(previousCover.exitType == ExitType.Normal ? NormalWait.MoveWait : VaultWait.MoveWait);
        }
        animMove = this.gameObject.AddComponent<AnimatorMove>();
        animMove.enabled = true;

    }
    private IEnumerator MoveToNextPoint()
    {
        if (animStates.InCover)
        {          
            yield return new WaitForSeconds(previousCover.exitType == ExitType.Normal ? NormalWait.AgentWait : VaultWait.AgentWait);
            
        }      
        // The order after the wait is: walk, hide the cover button, run the entry mode, wait 0.5
        // seconds, restore the default camera, flag the new cover, then release the previous one.
        yield return StartCoroutine(OnNavMeshMove());

        RFPSUIController.SharedInstance.OnCoverButtonStatus(false);
        OnCheckEnterMode();

        yield return new WaitForSeconds(0.5f);

        OnSetDefaultValues(defaultPositionInfo.Y, defaultPositionInfo.Z);

        nextCover.OnChangeNextCoverStatus(true);

        if (previousCover)
        {
            previousCover.isTakeCovered = false;
        }
    }
    private void OnCheckEnterMode()
    {
        switch (nextCover.enterType)
        {
            case EnterType.Normal:
                OnNormalEntryMode();
                break;
            case EnterType.Cover:
                StartCoroutine(OnCoverEntryMode());              
                break;
            default:
                print("Default called... Entry Type");
                break;
        }
    }
    private void OnNormalEntryMode()
    {
        RFPSUIController.SharedInstance.OnClimbButtonStatus(true);
    }
    /// <summary>
    /// TakeCover is pressed for 0.1 seconds only when not already in cover, so the button is not
    /// pressed again while the player is in cover.
    /// </summary>
    private IEnumerator OnCoverEntryMode()
    {
        if (!animStates.InCover)
        {
            CrossPlatformInputManager.SetButtonDown("TakeCover");
            yield return new WaitForSeconds(0.1f);
            CrossPlatformInputManager.SetButtonUp("TakeCover");
        }
       
        yield return null;
    }
    private IEnumerator OnNavMeshMove()
    {
        agent.enabled = true;
        agent.SetDestination(nextCover.targetPoint.position);
        agent.updatePosition = false;
        agent.speed = AgentSpeed;

        // The loop ends once the player is within takeCoverDistance of the cover's target point.
        // The cover button is enabled once that distance drops under 7.
        while (CalculateDistance > nextCover.takeCoverDistance )
        {
            agent.SetDestination(nextCover.targetPoint.position);

            if (CalculateDistance < 7f)
            {
                RFPSUIController.SharedInstance.OnCoverButtonStatus(true);
            }

            // The agent's planned step is projected onto the player's right and forward axes, so x
            // is the sideways component that drives Direction.
            Vector3 worldDeltaPosition = agent.nextPosition - transform.position;
            float dx = Vector3.Dot(transform.right, worldDeltaPosition);
            float dy = Vector3.Dot(transform.forward, worldDeltaPosition);
            Vector2 deltaPosition = new Vector2(dx, dy);

            // At 60 fps, deltaTime is about 0.0167 and smooth is about 0.111, so each frame closes
            // roughly 11% of the gap to the new delta.
            float smooth = Mathf.Min(1.0f, Time.deltaTime / 0.15f);
            smoothDeltaPosition = Vector2.Lerp(smoothDeltaPosition, deltaPosition, smooth);

            // This skips dividing by a near-zero frame time.
            if (Time.deltaTime > 1e-5f)
                velocity = smoothDeltaPosition / Time.deltaTime;

            bool shouldMove = velocity.magnitude > 0.5f && agent.remainingDistance > nextCover.takeCoverDistance;
            animStates.Speed = AnimationSpeed;
            animStates.Direction = velocity.x;
            yield return null;
        }
        // Zeroing speed and direction and disabling the agent hand movement back before the entry
        // mode runs.
        animStates.Speed = 0f;
        animStates.Direction = 0f;
        agent.enabled = false;

        // animMove is set by MoveWait, which may add it only after the walk has ended; wait for it.
        yield return new WaitUntil(() => animMove != null);
        animMove.enabled = false;
        Destroy(animMove);   
        yield return null;

    }
    // Calculate distance 
    private float CalculateDistance
    {
        get
        {
            return Vector3.Distance(this.transform.position, nextCover.targetPoint.position);
        }
    }
    private float AgentSpeed
    {
        get
        {
            // Returns 0 for a moveBehavior not listed here; AnimationSpeed below does the same.
            switch (nextCover.moveBehavior)
            {
                case MoveBehavior.Normal:
                    return NormalMove.AgentSpeed;
                case MoveBehavior.Medium:
                    return MediumMove.AgentSpeed;
                case MoveBehavior.Fast:
                    return FastMove.AgentSpeed;
            }
            return 0f;
        }
    }
    private float AnimationSpeed
    {
        get
        {
            switch (nextCover.moveBehavior)
            {
                case MoveBehavior.Normal:
                    return NormalMove.AnimationSpeed;
                case MoveBehavior.Medium:
                    return MediumMove.AnimationSpeed;
                case MoveBehavior.Fast:
                    return FastMove.AnimationSpeed;
            }
            return 0f;
        }
    }
    private void OnSetDefaultValues(float yDist, float  zDist)
    {
        // Both values go to the CamReposition on the controller camera held by GameController.
        GameController.Instance.mainControllerCamera.GetComponent<CamReposition>().Ydefault = yDist;
        GameController.Instance.mainControllerCamera.GetComponent<CamReposition>().Zdefault = zDist;
    }
}
