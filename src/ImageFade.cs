using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Enabling a fade moves the alpha of the Image on this object to its target over duration, then it
/// disables itself (FadeInController, FadeOutController).
/// </summary>
public abstract class ImageFade : MonoBehaviour
{
    public float duration = 1f;

    protected abstract float TargetAlpha { get; }

    void OnEnable()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        Image image = GetComponent<Image>();
        Color color = image.color;
        while (color.a != TargetAlpha)
        {
            color.a = Mathf.MoveTowards(color.a, TargetAlpha, Time.deltaTime / duration);
            image.color = color;
            yield return null;
        }
        enabled = false;
    }
}
