/// <summary>
/// Enabling it fades the Image on this object in to opaque over duration, then it disables itself.
/// </summary>
public class FadeInController : ImageFade
{
    protected override float TargetAlpha
    {
        get { return 1f; }
    }
}
