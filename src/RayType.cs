/// <summary>
/// Where CoverRayCaster casts from: the screen centre of the camera, or the touch position.
/// </summary>
public enum RayType
{
    Camera,
    Touch
}
