/*
 * Shows the mission-complete screen. On Start it unlocks the next mission when the one just played
 * was the furthest unlocked, activates a star count and pauses the game by setting the time scale
 * to 0. Each button sets the time scale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SelnoRel
{
    public class MissionCompleted : MonoBehaviour
    {
        public Text cashText;
        public Text goldText;
        public Text headShotText;

        public Image[] stars;
        int currentMission;
        int unlockedMission;
        // Use this for initialization
        void Start()
        {
            SetMissionCompleteValue();
        }
        public void SetMissionCompleteValue()
        {
            currentMission = PlayerPrefs.GetInt("CurrentMission", 1);
            unlockedMission = PlayerPrefs.GetInt("UnlockedMission", 1);
            print("current mission "+currentMission+"unlockedMission"+ unlockedMission);
            // Only finishing the furthest unlocked mission advances progress. Example: with
            // current 3 and unlocked 3, unlocked becomes 4, while replaying mission 1 leaves it at
            // 3.
            if (currentMission>=unlockedMission)
            {
                unlockedMission++;
                PlayerPrefs.SetInt("UnlockedMission", unlockedMission);
            }
            int starts = 0;
            activeStars(starts);
            Time.timeScale = 0;
        }

        public void OnRestartButtonClick()
        {
            Time.timeScale = 1;


        }
        public void OnNextButtonClick()
        {
            Time.timeScale = 1;

        }
        public void OnHomeButtonClick()
        {
            Time.timeScale = 1;

        }
        /// <summary>
        /// Turns on the first count star images, so count must not exceed the length of the array.
        /// </summary>
        void activeStars(int count)
        {
            for (int i = 0; i < count; i++)
            {
                stars[i].gameObject.SetActive(true);

            }
        }
    }
}
