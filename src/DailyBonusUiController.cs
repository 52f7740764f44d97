using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// RewardImages and RewardAmount need at least seven entries in day order. Each button needs a
/// claimed mark as child 0 and an amount Text as child 1.
/// </summary>
public class DailyBonusUiController : MonoBehaviour
{
    CheckDailyBonuns refCheckDailyBonus;
    public List<Button> RewardImages;
    public List<int> RewardAmount;
    public GameObject CoinsEffect;
    public AudioClip CoinSound;
    public GameObject MenuParent;
    // Start is called before the first frame update
    void Start()
    {

    }

    void Awake()
    {

        refCheckDailyBonus = FindObjectOfType<CheckDailyBonuns>();  // we need to make sure that checkDailyBonus is already active at first .  because after giving rewards  DailyBonusPopUp is getting deactived 
        //hence no more reward gift will be get active   so for this we have setactive(false) this popup through check daily bonus rather to dactive in myself.

        if (refCheckDailyBonus != null)
        {
            int count = refCheckDailyBonus.CurrentGiftStatus();  // it will give me value that how many gift has been already colleted by user

            // Every button starts out not clickable; ActiveRewardImage later enables only the next
            // day.
            for (int i = 0; i < 7; i++)              // first of all deactive the reward button showing gift images as collected images
            {
                RewardImages[i].interactable = false;
                RewardImages[i].gameObject.transform.GetChild(1).transform.gameObject.GetComponent<Text>().text = "x" + RewardAmount[i];
                print("name is :" + RewardImages[i].gameObject.transform.GetChild(1).transform.gameObject.name);
            }

            if (count != 0)      // reactive the gift reward  which are already collected
            {
                // Days before the stored count get their claimed mark, so with a count of 3, days
                // 1 to 3 show as claimed.
                for (int i = 0; i < count; i++)
                {
                    RewardImages[i].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
                }


            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }



    /// <summary>
    /// Hides the popup and shows the menu again.
    /// </summary>
    public void ClosePress()
    {
        gameObject.SetActive(false);
        MenuParent.SetActive(true);

    }
    /// <summary>
    /// Each day handler records the claim first. It then marks its button claimed and plays the
    /// effect, which also closes the popup.
    /// </summary>
    public void RewardCollected_Day1()
    {

        refCheckDailyBonus.RewardCollected(RewardAmount[0]);
        RewardImages[0].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[0].interactable = false;
        ShowCoins_Effect_And_Sound(0);
    }
    public void RewardCollected_Day2()
    {
        refCheckDailyBonus.RewardCollected(RewardAmount[1]);
        RewardImages[1].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[1].interactable = false;
        ShowCoins_Effect_And_Sound(1);
    }

    public void RewardCollected_Day3()
    {
        refCheckDailyBonus.RewardCollected(RewardAmount[2]);
        RewardImages[2].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[2].interactable = false;
        ShowCoins_Effect_And_Sound(2);
    }

    public void RewardCollected_Day4()
    {
        refCheckDailyBonus.RewardCollected(RewardAmount[3]);
        RewardImages[3].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[3].interactable = false;
        ShowCoins_Effect_And_Sound(3);
    }

    public void RewardCollected_Day5()
    {
        refCheckDailyBonus.RewardCollected(RewardAmount[4]);
        RewardImages[4].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[4].interactable = false;
        ShowCoins_Effect_And_Sound(4);
    }

    public void RewardCollected_Day6()
    {
        refCheckDailyBonus.RewardCollected(RewardAmount[5]);
        RewardImages[5].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[5].interactable = false;
        ShowCoins_Effect_And_Sound(5);
    }
    public void RewardCollected_Day7()
    {
        refCheckDailyBonus.RewardCollected(RewardAmount[6]);
        RewardImages[6].gameObject.transform.GetChild(0).transform.gameObject.SetActive(true);
        RewardImages[6].interactable = false;
        ShowCoins_Effect_And_Sound(6);
    }


    public void ShowCoins_Effect_And_Sound(int id)
    {

        // The effect is created at the popup's position, then moved onto the button and parented
        // to it so it follows the button.
        GameObject effect = Instantiate(CoinsEffect, gameObject.transform.position, Quaternion.identity);

        effect.transform.parent = RewardImages[id].transform;
        effect.transform.position = RewardImages[id].transform.position;
        effect.transform.eulerAngles = new Vector3(0f, -180f, 0f);
        // PlayClipAtPoint uses its own temporary source, so the sound keeps playing after this
        // object is deactivated below.
        AudioSource.PlayClipAtPoint(CoinSound, Camera.main.transform.position);
        print("particle has been shown");
        Destroy(effect,2f);
        gameObject.SetActive(false);
        MenuParent.SetActive(true);
    }

    public void ActiveRewardImage()
    {
        int count = refCheckDailyBonus.CurrentGiftStatus();
        // Only the next unclaimed day becomes clickable; a stored count from 0 to 6 maps straight
        // to indexes 0 to 6.
        RewardImages[count].interactable = true;

    }
}
