/*
 * Serializable position, rotation and scale bundle, editable in the Unity inspector.
 */
using UnityEngine;

[System.Serializable]
public class CamSetting
{
    public Vector3 Position;
    public Quaternion Rotation;
    public Vector3 Scale = Vector3.one;
}
