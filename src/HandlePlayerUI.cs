/*
 * Each frame this turns the pivot from the UI_Aim pointer deltas. It then eases the canvas's local
 * position and scale toward one of three CamSetting presets, chosen from the AnimStates flags;
 * aiming takes priority over cover. Nothing happens without a pivot, and the canvas stays put
 * without an AnimStates component on this object.
 */
using UnityEngine;

public class HandlePlayerUI : MonoBehaviour
{
    public Transform target;

    public Transform pivot;
    public RectTransform canvas;


    [Header("	 Cover Mode")]
    public CamSetting CoverSettings;
    [Header("	 Aim Mode")]
    public CamSetting AimSettings;
    [Header("	 Normal Mode")]
    public CamSetting NormalSettings;

    [Header("	 General Settings")]

    [SerializeField] float mouseXSensitivity;
    [SerializeField] float mouseYSensitivity;
    [SerializeField] float minAngle;
    [SerializeField] float maxAngle;
    [SerializeField] float rotationSpeed;

    AnimStates animStates;

    float newX = 0f;
    float newY = 0f;

    void Start()
    {
        animStates = GetComponent<AnimStates>();
    }

    void Update()
    {

        if (!pivot) return;

        RotateCamera();
        
        if (!animStates) return;


        if (animStates.Aiming)
        {
            PositionUI(AimSettings);
        }
        else if (animStates.InCover)
        {
            PositionUI(CoverSettings);
        }
        else
        {
            PositionUI(NormalSettings);
        }
    }

    void LateUpdate()
    {
    }

    void FollowTarget(Vector3 pos, Quaternion rot)
    {
        transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 2.5f);
    }

    private void RotateCamera()
    {
        if (!pivot) return;

        if (UI_Aim.canMouseLook == false) { return; };

        newX += mouseXSensitivity * UI_Aim.xDelta;
        newY += mouseYSensitivity * UI_Aim.yDelta;

        // Yaw wraps into 0 to 360, so 370 becomes 10, while pitch is held between minAngle and
        // maxAngle.
        newX = Mathf.Repeat(newX, 360);
        newY = Mathf.Clamp(newY, minAngle, maxAngle);

        Vector3 eulerAngles = new Vector3();

        eulerAngles.x = newY;
        eulerAngles.y = newX;

        // Slerp eases toward the target angles instead of snapping; a larger rotationSpeed follows
        // faster.
        pivot.localRotation = Quaternion.Slerp(pivot.localRotation, Quaternion.Euler(eulerAngles), Time.deltaTime * rotationSpeed);

       
    }

    void PositionUI(CamSetting _camSettings)
    {
        Vector3 scale = canvas.localScale;
        Vector3 position = canvas.localPosition;

        // 1/0.1f is 10, so each frame closes 10 times deltaTime of the remaining gap, about a
        // sixth at 60 fps, which gives an ease-out.
        Vector3 newScale = Vector3.Lerp(scale, _camSettings.Scale, Time.deltaTime * (1/0.1f));
        Vector3 newPosition = Vector3.Lerp(position, _camSettings.Position, Time.deltaTime * (1 / 0.1f));

        canvas.localScale = newScale;
        canvas.localPosition = newPosition;

    }

}
