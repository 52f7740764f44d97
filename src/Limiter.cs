/*
 * Decides whether firing is allowed in cover by measuring how far the body is turned from a
 * direction between the camera's right and forward.
 */
using UnityEngine;

//limit Turning when in Cover;
public class Limiter : MonoBehaviour
{
    float Turn; Vector3 cross;
    AnimStates AnimST;
    [SerializeField]
    public OtherSettings other = new OtherSettings();

    [System.Serializable]
    public class OtherSettings
    {
        public LayerMask aimDetectionLayers;
        public float lookSpeed = 10f;
        public float lookDistance = 30f;
        public bool requireInputForTurn = true;
    }
    GameObject cam;
    Camera Mcamera;
    void Start()
    {
        cam = (GetComponent<GlobalVars>().cam);
        Mcamera = (GetComponent<GlobalVars>().Mcamera);
        AnimST = GetComponent<AnimStates>();
    }
    void Update()
    {
        //Cover Limits
        if (AnimST.InCover)
        {
            // Turn still holds last frame's value here; firing is allowed only strictly between
            // -20 and 120 degrees.
            if (Turn < 120 && Turn > -20)
            {
                AnimST.allowFire = true;
            }
            else
            {
                AnimST.allowFire = false;
            }
        }
        else
        {
            AnimST.allowFire = true;
        }

        other.lookSpeed = 2f;
        var Lookdir = Mcamera.transform.right + Mcamera.transform.forward;
        var look = Quaternion.LookRotation(Lookdir);
        look.x = 0;
        look.z = 0;
        var toRotation = Quaternion.Lerp(transform.rotation, look, Time.deltaTime * other.lookSpeed);
        if (transform.rotation != toRotation)
        {
            // Signed angle: a body facing the camera's forward under a level camera gives 45,
            // positive to the right because the cross product's y is positive. The lerped rotation
            // is only compared and never applied.
            Turn = Vector3.Angle(transform.forward, Lookdir);
            cross = Vector3.Cross(transform.forward, Lookdir);
            if (cross.y < 0)
                Turn = -Turn;
        }
        else
        {
            Turn = 0;
        }
    }
}
