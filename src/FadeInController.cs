using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// Enabling it fades the Image on this object in to opaque over duration, then it disables itself.
public class FadeInController : MonoBehaviour
{
    public float duration = 1f;

    void OnEnable()
    {
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        Image image = GetComponent<Image>();
        Color color = image.color;
        while (color.a < 1f)
        {
            color.a = Mathf.MoveTowards(color.a, 1f, Time.deltaTime / duration);
            image.color = color;
            yield return null;
        }
        enabled = false;
    }
}
