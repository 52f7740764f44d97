/*
 * Ladder trigger volumes that start and end climbing for the character behind a colliding Hitmark.
 * A starter trigger (Starter true) begins a climb when Interact is pressed while the collider
 * stays inside: it hands its LadderPos to that character's LadderControl and fires the LadderStart
 * animator trigger. An end trigger (Starter false) stops the climb as soon as a climbing character
 * enters, firing LadderExit and clearing LadderPos. Colliders that have a PhotonView act only on
 * the owning client.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class LaddeTriggers : MonoBehaviour
{
    public bool Starter;
    public Transform LadderPos;
    private void OnTriggerStay(Collider other)
    {
        // The PhotonView is looked up on the collider's own object, not on the character root.
        if (!other.GetComponent<PhotonView>())
        {
            if (Starter == true && other.gameObject.GetComponent<Hitmark>() && CrossPlatformInputManager.GetButtonDown("Interact"))
            {
                // The Hitmark's HealthScript object is the character root holding LadderControl
                // and Animator. LadderPos is set before isClimbing because LadderControl reads it
                // on every climbing frame.
                other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().LadderPos = LadderPos;
                other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing = true;
                other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<Animator>().SetTrigger("LadderStart");
            }
        }
        else
        {
            if (other.GetComponent<PhotonView>().isMine)
            {
                if (Starter == true && other.gameObject.GetComponent<Hitmark>() && CrossPlatformInputManager.GetButtonDown("Interact"))
                {
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().LadderPos = LadderPos;
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing = true;
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<Animator>().SetTrigger("LadderStart");
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.GetComponent<PhotonView>())
        {
            if (Starter == false && other.gameObject.GetComponent<Hitmark>() && other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing == true)
            {
                // isClimbing is cleared before LadderPos is nulled, so LadderControl never reads a
                // null ladder on a climbing frame.
                other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing = false;
                other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<Animator>().SetTrigger("LadderExit");
                other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().LadderPos = null;
            }
        }
        else
        {
            if (other.GetComponent<PhotonView>().isMine)
            {
                if (Starter == false && other.gameObject.GetComponent<Hitmark>() && other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing == true)
                {
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().isClimbing = false;
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<Animator>().SetTrigger("LadderExit");
                    other.gameObject.GetComponent<Hitmark>().HealthScript.gameObject.GetComponent<LadderControl>().LadderPos = null;
                }
            }
        }
    }
}
