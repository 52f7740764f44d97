/*
 * Shows the menu character holding one gun. On enable it reads the saved gun index. ActiveGun
 * hides all guns, sets the Animator's blend value and equip trigger, then shows the chosen gun
 * after equipTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MenuPlayer : MonoBehaviour
{
    Animator anim;
    public List<GameObject> playerGuns;
     public int gunIndex = 2;

    [Range(0,5)]
    public float equipTime = 1;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
           }

    void OnEnable()
    {
        gunIndex = PlayerPrefs.GetInt("CurrentGun",2);
        ActiveGun(gunIndex);
    }
    public  void ActiveGun(int index)
    {
		gunIndex = index;
        // Stopping earlier runs means a quick second choice cancels the pending reveal of the
        // first gun.
        StopAllCoroutines();
        StartCoroutine(ActiveGun());

    }
    IEnumerator ActiveGun()
    {
        for (int i = 0; i < playerGuns.Count; i++)
        {
            if (playerGuns[i]&& playerGuns[i].activeInHierarchy)
            {
                playerGuns[i].SetActive(false);
            }
           
        }
        if (!anim) anim = GetComponent<Animator>();
        
        // gunIndex serves as both the animation blend value and the list index, so playerGuns must
        // hold an entry at every index used, such as the default 2.
        anim.SetFloat("Blend", gunIndex);
        anim.SetTrigger("Equip");
        yield return new WaitForSeconds(equipTime);
        playerGuns[gunIndex].SetActive(true);

    }
    public void RPGReloadAnimEvent()
    { 
    }
    public void RPGFireAnimEvent()
    {
       
    }
}
