using UnityEngine;

public enum Surface
{
    brick,
    metal,
    wood,
    water,
    glass,
    dirt
}

// Marks a collider's material, which picks the bullet impact effect.
public class SurfaceType : MonoBehaviour
{
    public Surface TypeOfSurface;
}
