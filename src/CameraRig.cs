using UnityEngine;

/// <summary>
/// Third-person shoulder camera: the rig follows `target` over the current shoulder and turns by
/// the touch-look deltas of UI_Aim. Its children (camera pivot, camera) keep their local poses,
/// which CamReposition and InputControl manage.
/// </summary>
public class CameraRig : MonoBehaviour
{
    public enum Shoulder
    {
        Right,
        Left
    }

    [System.Serializable]
    public class CameraSettings
    {
        // Rig position relative to the target, in the rig's yaw frame (CamReposition eases them).
        public Vector3 camPositionOffsetRight = new Vector3(0.5f, 1.5f, -2.5f);
        public Vector3 camPositionOffsetLeft = new Vector3(-0.5f, 1.5f, -2.5f);
    }

    public Transform target;
    public Shoulder shoulder = Shoulder.Right;
    public CameraSettings cameraSettings = new CameraSettings();

    // Look sensitivity 0..5 (the pause slider shows it as 0..1).
    [SerializeField]
    private float sensitivity = 2.5f;
    // Degrees turned per pixel of drag at sensitivity 1.
    [SerializeField]
    private float degreesPerPixel = 0.1f;
    [SerializeField]
    private float minPitch = -40f;
    [SerializeField]
    private float maxPitch = 60f;

    private float yaw;
    private float pitch;

    void Start()
    {
        // Start from the pose the level gave the rig (GameController.SetLevel).
        Vector3 angles = transform.eulerAngles;
        yaw = angles.y;
        pitch = angles.x > 180f ? angles.x - 360f : angles.x;
    }

    void Update()
    {
        // The look deltas are read here: UI_Aim clears them in LateUpdate.
        if (UI_Aim.canMouseLook)
        {
            float step = sensitivity * degreesPerPixel;
            yaw = Mathf.Repeat(yaw + UI_Aim.xDelta * step, 360f);
            // Dragging up looks up, which is a negative pitch.
            pitch = Mathf.Clamp(pitch - UI_Aim.yDelta * step, minPitch, maxPitch);
        }
    }

    void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        // Yaw alone first, so the shoulder offset turns with the rig but not with its pitch.
        transform.rotation = Quaternion.Euler(0f, yaw, 0f);
        Vector3 offset = shoulder == Shoulder.Left ? cameraSettings.camPositionOffsetLeft : cameraSettings.camPositionOffsetRight;
        transform.position = target.position + transform.right * offset.x + transform.up * offset.y + transform.forward * offset.z;
        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
    }

    public float getSensitivity()
    {
        return sensitivity;
    }

    public void SetSensitiviy(float sensitivity)
    {
        this.sensitivity = sensitivity;
    }
}
