/*
 * Runs a seven-gift daily login reward kept in PlayerPrefs. On Start it opens the bonus popup one
 * second later, either when no HasLogin key exists or when more than 24 hours have passed since
 * the stored LoginDayTime. The popup's controller is fetched in Awake, so it is ready by then.
 * RewardCollected advances the gift counter, wraps it to zero after the seventh gift, and restamps
 * the time.
 */
using UnityEngine;

public class CheckDailyBonuns : MonoBehaviour
{
    public GameObject DailyBonus;
    DailyBonusUiController refDailyBonusUIController;
    public GameObject MenuParent;

    // Start is called before the first frame update
    void Start()
    {

        System.DateTime now = System.DateTime.Now;

        if (!PlayerPrefs.HasKey("HasLogin"))
        {
            print("user has login first time");
            PlayerPrefs.SetString("LoginDayTime", now.ToString());
            print("use is login first time . give reward");
            // Invoke looks these methods up by name, so renaming either one silently stops the
            // popup from appearing.
            Invoke("ShowDailyBonusPopUp", 1.0f);
            Invoke("ShowRewardButton", 1.0f);

        }
        else
        {
            print("pprevious time is :  " + System.Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime")));
            System.TimeSpan diff = now - System.Convert.ToDateTime(PlayerPrefs.GetString("LoginDayTime"));
            print("time difference is : " + diff.Hours + " dfsd" + diff.TotalHours + "days : " + diff.TotalDays);
            // Example: a last login 25 hours ago gives TotalHours 25, so the popup opens; at 23
            // hours nothing happens.
            if (diff.TotalHours > 24 || diff.TotalDays > 1)
            {
                print("it is login after 24 hours");
                Invoke("ShowDailyBonusPopUp", 1.0f);
                Invoke("ShowRewardButton", 1.0f);
            }

        }

    }


    void Awake()
    {
        refDailyBonusUIController = DailyBonus.GetComponent<DailyBonusUiController>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowDailyBonusPopUp()
    {
        DailyBonus.SetActive(true);
        MenuParent.SetActive(false);
    }

    public void ShowRewardButton()    // this will show reward use can collect after 24 hour
    {
        if (refDailyBonusUIController != null)
        {
            refDailyBonusUIController.ActiveRewardImage();
        }
    }

    public int CurrentGiftStatus()
    {

        int count = PlayerPrefs.GetInt("CurrentGiftCollected", 0);
        print("current gift status is : " + count);
        return count;
    }


    public void RewardCollected(int reward)
    {
        // Writing HasLogin makes later Starts take the elapsed-time branch instead of the
        // first-login one.
        PlayerPrefs.SetInt("HasLogin", 0);
        int temp_CurrentGiftCollected = PlayerPrefs.GetInt("CurrentGiftCollected", 0);

        PlayerPrefs.SetInt("CurrentGiftCollected", temp_CurrentGiftCollected + 1);

        int temp_cash = PlayerPrefs.GetInt("TotalCash", 0);
        print("cash before addition is : " + temp_cash);
        temp_cash = temp_cash + reward;
        // Needs a MainMenuController on this same object.
        StartCoroutine(GetComponent<MainMenuController>().showAddCurrencyParticles(Vector3.zero, reward, 0f) );

        temp_cash = PlayerPrefs.GetInt("TotalCash", 0);
        print("current after addition is : " + temp_cash);
        // This is the value read before the increment: 6 means this was the seventh gift, so the
        // counter, now 7, is set back to 0.
        if (temp_CurrentGiftCollected >= 6)   // means all seven gifts have been collected
        {

            PlayerPrefs.SetInt("CurrentGiftCollected", 0);

        }
        // Because the clock restarts here, the next popup needs another 24 hours counted from
        // collection, not from login.
        ResetTime();


    }

    public void ResetTime()
    {
        PlayerPrefs.SetString("LoginDayTime", System.DateTime.Now.ToString());

    }


}
