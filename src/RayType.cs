// Where CoverRayCaster casts from: the screen centre of the camera, or the touch position.
public enum RayType
{
    Camera,
    Touch
}
