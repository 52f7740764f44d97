using UnityEngine;

/// <summary>
/// Tracks health, death, respawn, damage feedback and kill counting for players and AI.
/// </summary>
public class Health : MonoBehaviour
{
    /// <summary>
    /// the player Health default is 100 
    /// </summary>
    public float health = 100;
    public bool Invincible;

    /// <summary>
    /// check if the player is alive or dead
    /// </summary>
    public bool alive;

    /// <summary>
    /// the Max health it auto generated to save the Max health of the player
    /// this will use for respawning and health pickups.
    /// </summary>
    [HideInInspector]
    public float maxHealth;
    public bool canRespawn;

    /// <summary>
    /// the custom respawn for the Player
    /// </summary>
    public Transform RespawnLocation;
    /// <summary>
    /// the Damage Shower (the red screen that appears when you get shoot) 
    /// </summary>
    [SerializeField] GameObject DamageShower;

    Animator anim;

    /// <summary>
    /// the sound of hurt sound will auto play when player get hit by Enemies.
    /// </summary>
    public AudioClip hurtSFX;

    /// <summary>
    /// The Death Screen UI that shows up when the player's health reach < 1
    /// </summary>
    public GameObject DeathScreenUI;

    bool isDead;


    /// <summary>
    /// Setting the maxHealth and getting the Animator Component from the parent object.
    /// </summary>
    void Start()
    {
        // The inspector value of health becomes the respawn value.
        maxHealth = health;
        // If both exist, the Animator on this object wins because it is checked last.
        if (GetComponent<TDKAI_Brain>())
        {
            anim = GetComponent<TDKAI_Brain>().Player.GetComponent<Animator>();
        }
        if (GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }

    }
    /// <summary>
    /// Function for the death of the character with Death animation.
    /// </summary>
    void Update()
    {
        // Anything below 1 counts as dead, so a health of 0.5 is dead.
        if (health < 1)
        {
            alive = false;
            anim.SetBool("Dead", true);
        }
        else
        {
            alive = true;
            anim.SetBool("Dead", false);
        }

        if (canRespawn == true)
        {
            if (alive == false)
            {
                // Respawn runs 5 seconds after death. Once alive, only a pending Respawn is dropped.
                Invoke("Respawn", 5);
            }
            else
            {
                CancelInvoke("Respawn");
            }
        }

        // The death screen is driven only for objects with InputControl. When networked, only the
        // owner drives it.
        if (GetComponent<InputControl>())
        {
            if (GetComponent<PhotonView>())
            {
                if (GetComponent<PhotonView>().isMine)
                {
                    if (DeathScreenUI != null)
                    {
                        if (health < 1)
                        {
                            DeathScreenUI.SetActive(true);
                        }
                        else
                        {
                            DeathScreenUI.SetActive(false);
                        }
                    }
                }
            }
            else
            {

                if (DeathScreenUI != null)
                {
                    if (health < 1)
                    {
                        DeathScreenUI.SetActive(true);
                    }
                    else
                    {
                        DeathScreenUI.SetActive(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The Damage Function from the Ai or the Player.
    /// Shows the DamageShower or the red Screen and Play a sound.
    /// </summary>
    /// <param name="damage"></param>

    [PunRPC]
    public void Takedamage(float damage,bool isHeadShot=false)
    {
        if (Invincible == false)
        {
            DamageShower.SetActive(true);
            Invoke("damageShowerOff", 2);
            // Not clamped here, so health can go below zero.
            health = health - damage;
            if (hurtSFX)
            {
                AudioSource.PlayClipAtPoint(hurtSFX, transform.position, 0.7f);
            }
            if (health < 1)
            {
                // Civilians are only marked dead. Other non-player objects add one kill, guarded
                // by isDead, and need bl_MiniMapItem on them.
                if (this.gameObject.CompareTag("Civilian")&&!isDead)
                {
                    isDead = true;
                }
                else if (this.gameObject.tag != "Player" &&GameController.Instance&&!isDead)
                {
                    GameController.Instance.currentLevel.UpdateEnemyKillCount(isHeadShot);                    
                    GetComponent<bl_MiniMapItem>().DestroyItem();
                    isDead = true;
                }
                else if(this.gameObject.tag=="Player")
                {
                    GameController.Instance.OnMissionFailed();
                }
            }
        }


    }
    void damageShowerOff()
    {
        // Clears pending calls so overlapping hits do not stack timers.
        CancelInvoke("damageShowerOff");
        DamageShower.SetActive(false);
    }

    /// <summary>
    /// the Simple React animation for the Player AND AI
    /// </summary>
    [PunRPC]
    public void TakedamageReact()
    {
        if (Invincible == false)
        {
            // The hurt reaction plays only when BZWep is 0.
            if (anim.GetFloat("BZWep") == 0)
            {
                anim.SetTrigger("Hurt");

            }

        }
    }

    void Respawn()
    {
        if (RespawnLocation)
        {
            transform.position = RespawnLocation.position;
            transform.rotation = RespawnLocation.rotation;
        }

        anim.SetTrigger("Reset");
        // alive is set again by Update on the next frame from this value.
        health = maxHealth;



    }
    /// <summary>
    /// the Heath Pickup Funciton to generate health for player when he/she goes through pickup object.
    /// </summary>
    [PunRPC]
    public void HealthGenerate()
    {
        health = health + 30;
        // Capped at maxHealth. For example, 85 + 30 = 115 becomes 100 with maxHealth 100.
        health = Mathf.Clamp(health, 0, maxHealth);
    }
}
