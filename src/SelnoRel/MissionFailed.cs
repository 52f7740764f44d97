/*
 * Shows the mission-failed screen. Start freezes game time, and both buttons set the time scale
 * back to 1.
 */
using UnityEngine;

namespace SelnoRel
{
    public class MissionFailed : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            Time.timeScale = 0;

        }

        public void OnRestartButtonClick()
        {
            Time.timeScale = 1;

        }

        public void OnHomeButtonClick()
        {
            Time.timeScale = 1;

        }
    }
}
