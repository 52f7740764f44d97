/*
 * On a head shot, spawns the effect at this transform, detaches it with its world rotation reset,
 * and passes 1000 damage with a true head-shot flag to the health script.
 */
using UnityEngine;

public class GetHeadShot : MonoBehaviour
{
    public Health healthScript;
    public GameObject headshotEffect;
    // Start is called before the first frame update
    void Start()
    {
    }
   
    public void OnHeadShot()
    {
      
        print("Head shot...");
        GameObject effectInstance =
                Instantiate(headshotEffect, transform, false);
        effectInstance.transform.parent = null;
        effectInstance.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        healthScript.Takedamage(1000f, true);
    }
}
