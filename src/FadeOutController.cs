/// <summary>
/// Enabling it fades the Image on this object out to clear over duration, then it disables itself.
/// </summary>
public class FadeOutController : ImageFade
{
    protected override float TargetAlpha
    {
        get { return 0f; }
    }
}
