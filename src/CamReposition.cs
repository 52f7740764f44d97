/*
 * Eases the CameraRig's left and right offsets toward aim or normal positions from the target's
 * AnimStates, and picks the shoulder while the target is in cover. ZoomFire starts a kick: the
 * pivot moves forward to effectTarget, then to endPoint, and then stops. The AnimStates is found
 * at Start, or looked up every frame if the rig had no target then.
 */
using UnityEngine;

public class CamReposition : MonoBehaviour {
    //cam postion when not aiming
    public Vector3 noramlPostion;
    //cam postion when aiming
    public Vector3 aimPostion;
    //camera when zooming in when local disablling ememy tracking  not in use for ai
    public Vector3 zoomPostion;
    //cam height 
    public float Ydefault;
    //cam distance from player 
    public float Zdefault;
    //height of cam when aiming
    public float Yaim;
    //distance from player when aiming
    public float Zaim;
    //how fast cam moves  
    public float Sensitivity;
    //how smooth cam movements are 
    public float smoothness;
   

    [Header("............Start Camera Move.............")]
    [SerializeField]
    private Transform CameraPivot;
    [SerializeField]
    private Vector3 endPoint;
    [SerializeField]
    private bool IsCompleted;
    [Range(1, 50)]
    [SerializeField]
    private float cameraSpeed =2f;
    public float repositionSpeed = 5;
    private float tempDistance;
    [Header("............Fire Effect.............")]
    [Space(2)]
    [Range(1, 50)]
    [SerializeField]
    private float effectSpeed = 5;
    [Range(1, 5)]
    [SerializeField]
    private float effectDistance = 2;
    private bool IsFire;
    private bool isBack;
    private Vector3 effectTarget;
    private Vector3 startPos;
    private CameraRig Cam_script;
    private AnimStates AS_script;
    /// <summary>
    /// Set only in Start and never cleared, so once true the lookup repeats every frame.
    /// </summary>
    private bool recall;
    // Use this for initialization
    void Start()
    {
        Cam_script = GetComponent<CameraRig>();
        if(Cam_script.target != null)
        {
            AS_script = Cam_script.target.GetComponent<AnimStates>();
            recall = false;
        }
        else
        {
            recall = true;
        }

        // The pivot's resting place, which the start move and the fire kick work from.
        startPos = CameraPivot.localPosition;
    }
    void LerpCamera()
    {
        tempDistance = Vector3.Distance(CameraPivot.localPosition, endPoint);
        // t = deltaTime*cameraSpeed/distance moves the pivot cameraSpeed units per second:
        // distance 4, speed 2 and deltaTime 0.02 give t 0.01, a 0.04 step. Near the end t clamps
        // to 1 and lands exactly on endPoint.
        CameraPivot.localPosition = Vector3.Lerp(CameraPivot.localPosition, endPoint, Time.deltaTime * cameraSpeed / tempDistance);
        if (tempDistance == 0 || CameraPivot.localPosition == endPoint)
        {
            // Cleared on arrival; SetCameraPositon is what sets it true.
            IsCompleted = false;
        }
    }
    void SetCameraPositon()
    {
        // Puts the pivot 10 units behind its rest position along its forward axis.
        CameraPivot.transform.localPosition = startPos + CameraPivot.forward * -10;
        IsCompleted = true;
    }

    public void ZoomFire()
    {
        isBack = false;
        IsFire=true;
        // Kick target is the rest position plus effectDistance along the pivot's forward axis.
        effectTarget = startPos + CameraPivot.forward * effectDistance;
    }

    void FireCameraEffect()
    {
        tempDistance = Vector3.Distance(CameraPivot.localPosition, effectTarget);
        CameraPivot.localPosition = Vector3.Lerp(CameraPivot.localPosition, effectTarget, Time.deltaTime * effectSpeed / tempDistance);
        // Exact equality is reached because the final step's t clamps to 1.
        if (CameraPivot.localPosition == effectTarget)
        {
            if (isBack)
            {
                IsFire = false;
            }
            else
            {
                isBack = true;
                // The return leg heads to endPoint, not startPos, and the next arrival ends the
                // effect.
                effectTarget = endPoint;
            }
        }
    }


    void Update()
    {

        if (IsFire)
        {
            FireCameraEffect();
        }

        if (recall)
        {
            if(Cam_script.target != null)
            {
                AS_script = Cam_script.target.GetComponent<AnimStates>();
            }
        }
        if (AS_script != null)
        {
            if (AS_script.Aiming == true)

            {
                Cam_script.cameraSettings.camPositionOffsetRight = Vector3.Lerp(Cam_script.cameraSettings.camPositionOffsetRight, aimPostion, Time.deltaTime * repositionSpeed);
                // The left-shoulder offset is the same position shifted one unit left.
                Cam_script.cameraSettings.camPositionOffsetLeft = Vector3.Lerp(Cam_script.cameraSettings.camPositionOffsetLeft, aimPostion + Vector3.left, Time.deltaTime * repositionSpeed);//Here Time.DeltaTime evaluates a speed for current execution
            }
            else
            {

                Cam_script.cameraSettings.camPositionOffsetRight = Vector3.Lerp(Cam_script.cameraSettings.camPositionOffsetRight, noramlPostion, Time.deltaTime * repositionSpeed);
                Cam_script.cameraSettings.camPositionOffsetLeft = Vector3.Lerp(Cam_script.cameraSettings.camPositionOffsetLeft, noramlPostion + Vector3.left, Time.deltaTime * repositionSpeed);
            }

            if (AS_script.InCover)
            {
                // A Direction of exactly zero leaves the shoulder unchanged.
                if (AS_script.Direction > 0)
                {
                    Cam_script.shoulder = CameraRig.Shoulder.Right;
                }
                else if (AS_script.Direction < 0)
                {
                    Cam_script.shoulder = CameraRig.Shoulder.Left;
                }
            }

            // Out of cover the shoulder is always Right.
            if (!AS_script.InCover)
            {
                Cam_script.shoulder = CameraRig.Shoulder.Right;
            }
        }

    }
}
