/*
 * Each frame, turns on each light on the StreetLight layer that lies within OccludeDist of this
 * object and turns off those farther away.
 */
using UnityEngine;

public class CamLight : MonoBehaviour {

	public Light[] Lights;
    public float OccludeDist = 250.0f;
	
	// Use this for initialization
	void Start () {
		// The list is taken once at Start, so lights created later are never toggled.
		Lights = FindObjectsOfType(typeof(Light)) as Light[];
	}
	
	// Update is called once per frame
	void Update ()
    {
		foreach (Light light in Lights) 
		{
			if(light.gameObject.layer == LayerMask.NameToLayer("StreetLight"))
            {
                // Squared distances avoid a square root: 250 is compared as 62500.
                if ((transform.position - light.transform.position).sqrMagnitude > OccludeDist * OccludeDist)
                {
                    light.enabled = false;
                }
                else
                {
                    light.enabled = true;
                }
			}
		}
	}
}
