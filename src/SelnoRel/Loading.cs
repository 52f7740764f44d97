/*
 * Starts loading the Game_Play scene asynchronously as soon as it starts. Every frame while
 * loading, it shows the operation's progress as a percentage and as a fill bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


namespace SelnoRel
{
    public class Loading : MonoBehaviour
    {
        public Text loadingText;
        public Image loadingBar;

        AsyncOperation loadOperation;
        bool isLoading;
        // Use this for initialization
        void Start()
        {
            Level("Game_Play");
        }
        public void Level(int index)
        {
            isLoading = true;
            loadOperation = SceneManager.LoadSceneAsync(index);
        }
        public void Level(string levelName)
        {
            isLoading = true;
            loadOperation = SceneManager.LoadSceneAsync(levelName);
        }
        // Update is called once per frame
        void Update()
        {
            // The bar is updated only when the text exists, and both updates wait for a load to
            // begin.
            if (loadingText && isLoading)
            {
                // The "00" format pads to two digits, so a progress of 0.05 shows as 05 %.
                loadingText.text = (loadOperation.progress * 100).ToString("00") + " %";
                loadingBar.fillAmount = loadOperation.progress;
            }
        }
    }
}
