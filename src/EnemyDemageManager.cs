/*
 * Passes hits on a body-part collider to the Enemy_Controller found in its parents on enable; the
 * object named mixamorig:Head adds 100 and flags a headshot, so 25 damage becomes Hit(125, true).
 */
using UnityEngine;

public class EnemyDemageManager : MonoBehaviour
{
    Transform myTransform;
    Enemy_Controller enemeyController;
    void OnEnable()
    {
        myTransform = transform;
        enemeyController = gameObject.GetComponentInParent<Enemy_Controller>();
    }
    public void ApplyDamage(float damage, bool isHead=false)
    {
        if (enemeyController)
        {
            if (myTransform.gameObject.name == "mixamorig:Head")
            {
                enemeyController.Hit(damage+100, true);
            }
            else
            {
                enemeyController.Hit(damage);
            }
        }
    }
}
