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

/// <summary>
/// Marks a collider's material, which picks the bullet impact effect.
/// </summary>
public class SurfaceType : MonoBehaviour
{
    public Surface TypeOfSurface;
}
