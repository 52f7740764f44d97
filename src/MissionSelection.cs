/*
 * Drives mission choice in the menu. At Start it registers with MainMenuController, loads the
 * current and unlocked mission numbers from PlayerPrefs and styles each MissionDetail. A pressed
 * mission fills a pop-up and animates it from that button's position and zero scale to its placed
 * position and full size. Play saves the chosen number and passes it to the menu controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MissionSelection : MonoBehaviour
{
    public List<MissionDetail> missions;
    public MissionPopUp missionPopUp;
    float lerpTime;
	public int currentMission;
    public int unlockedMission;
    // Use this for initialization
    void Start()
    {
        MainMenuController.Instance.missionSelection = this;
        currentMission = PlayerPrefs.GetInt("CurrentMission", 1);
        unlockedMission = PlayerPrefs.GetInt("UnlockedMission", 1);
        for (int i = 0; i < missions.Count; i++)
        {
            if (missions[i])
            {
                missions[i].SetMissionDetail(unlockedMission);
            }
        }
        // Records the pop-up's placed position once, before it is ever moved, to use as the
        // animation target.
        missionPopUp.endPosition = missionPopUp.PopUp.transform.position;
    }
	
	public void OnPlayButtonClick()
	{

        PlayerPrefs.SetInt("CurrentMission", currentMission);
        MainMenuController.Instance.OnLoadLevelAditive(currentMission);
	}
    public void ShowPopUp(MissionDetail detail)
    {
        // A locked mission still becomes the current one, but the play button is hidden so it
        // can't be started.
        currentMission = detail.no;
        if (detail.isLocked)
        {
            missionPopUp.playButton.SetActive(false);
            missionPopUp.titleText.text = "LOCKED";
        }
        else
        {
            missionPopUp.playButton.SetActive(true);
            missionPopUp.titleText.text = "MISSION :" + detail.no.ToString();
        }
        missionPopUp.PopUp.SetActive(true);
        missionPopUp.bgImage.sprite = detail.bgSprite;

        missionPopUp.startScale = Vector3.zero;
        missionPopUp.startPosition = detail.transform.position;
        lerpTime = 0;
        PlayPopUpAnimation();
    }
    /// <summary>
    /// Restarting cancels any running animation. ShowPopUp has reset lerpTime, so the new pop-up
    /// starts from the button.
    /// </summary>
    void PlayPopUpAnimation()
    {
        StopAllCoroutines();
        StartCoroutine(_PlayPopUpAnimation());
    }
    /// <summary>
    /// Each run advances one frame step and then starts a fresh copy until the pop-up reaches
    /// endPosition. Lerp clamps at 1, so with speed 2 at 60 frames per second the pop-up arrives
    /// after about 30 frames.
    /// </summary>
    IEnumerator _PlayPopUpAnimation()
    {

        lerpTime += Time.deltaTime * missionPopUp.speed;
        missionPopUp.PopUp.transform.position = Vector3.Lerp(missionPopUp.startPosition, missionPopUp.endPosition, lerpTime);
        missionPopUp.PopUp.transform.localScale = Vector3.Lerp(missionPopUp.startScale, Vector3.one, lerpTime);
        yield return null;
        if (missionPopUp.PopUp.transform.position != missionPopUp.endPosition)
        {

            StopCoroutine("_PlayPopUpAnimation");
            StartCoroutine(_PlayPopUpAnimation());
        }
        else
        {
            StopCoroutine("_PlayPopUpAnimation");
        }
    }
    [System.Serializable]
    public class MissionPopUp
    {
        public GameObject PopUp;
        public Text titleText;
        public Image bgImage;
        public GameObject playButton;
        [HideInInspector]
        public Vector3 startPosition;
        [HideInInspector]
        public Vector3 endPosition;
        [HideInInspector]
        public Vector3 startScale;
        [Header("Animation")]
        [Range(1,10)]
        public float speed=1;
    }
}
