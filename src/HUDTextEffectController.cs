/*
 * On each enable, plays the optional AudioSource, sets the text's alpha back to 1 and places it at
 * local y 50. A coroutine then drifts it toward y 150 while fading it, and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class HUDTextEffectController : MonoBehaviour
{
    private Text text;
    private Color col;
    private AudioSource sound;

    void Awake()
    {
        text = GetComponent<Text>();
        sound = GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        if (sound != null)
        {
            sound.Play();
        }
        StopCoroutine(moveToTop());
        col = text.color;
        col.a = 1;
        text.color = col;
        transform.localPosition = new Vector3(0, 50, 0);
        StartCoroutine(moveToTop());
    }

    IEnumerator moveToTop()
    {
        float alpha = 1;
        // Each frame the Lerp covers only 1.6 times deltaTime of the remaining gap, so y only
        // approaches 150; the 140 threshold ends the loop. Alpha drops 1.3 per second and reaches
        // zero after about 0.77 seconds.
        while (transform.localPosition.y < 140)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, new Vector3(0, 150, 0), 1.6f * Time.deltaTime);
            alpha = Mathf.MoveTowards(alpha, 0f, 1.3f * Time.deltaTime);
            col.a = alpha;
            text.color = col;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
