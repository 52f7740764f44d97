/*
 * OnStart plays the sound and slows global time to 0.2, OnResetTime restores 1, and OnFinish
 * destroys the object after 0.2 seconds.
 */
using UnityEngine;

public class HeadShotEffect : MonoBehaviour
{
	private AudioSource audioSource;
	
    void OnEnable ()
    {
		audioSource = GetComponent<AudioSource>();
	}
	
	void OnStart ()
	{
		if (audioSource != null)
            audioSource.Play ();

        Time.timeScale = 0.2f;
    }

    void OnResetTime ()
    {
        Time.timeScale = 1;
    }

    void OnFinish ()
    {
        Destroy (gameObject, 0.2f);
    }
}
