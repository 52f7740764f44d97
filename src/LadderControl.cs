/*
 * While the character is alive and climbing, pins it each frame to the ladder's horizontal
 * position and rotation and leaves its height free; death ends the climb.
 */
using UnityEngine;

public class LadderControl : MonoBehaviour {
    public Transform LadderPos;
    public bool isClimbing;
    Animator anim;
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	void Update () {
        if (GetComponent<Health>().alive)
        {
            if (isClimbing)
            {
                Vector3 pos = transform.position;
                pos.x = LadderPos.transform.position.x;
                pos.z = LadderPos.transform.position.z;
                transform.position = pos;
                transform.rotation = LadderPos.rotation;
            }
        }
        else
        {
            isClimbing = false;
        }
	}


}
