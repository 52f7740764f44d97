/*
 * When a Player-tagged collider enters this trigger, sets Alert on each assigned enemy's
 * Enemy_Controller, skipping empty entries, and calls SoundController's EnemySounds once per array
 * entry if one exists.
 */
using UnityEngine;
using SelnoRel;

public class EnemyAlertColliderControl : MonoBehaviour
{
    public GameObject[] enemies;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {

            for (int i = 0; i < enemies.Length; i++)
            {
                if (enemies[i])
                {
                    enemies[i].GetComponent<Enemy_Controller>().Alert = true;
                }
                if (SoundController.Instance)
                {
                    SoundController.Instance.EnemySounds();
                }
            }
        }
    }
}
