/*
 * Handles one mission button in the selection list. It shows itself as open or locked by comparing
 * its number with the unlocked count, and when pressed it passes itself to MissionSelection, which
 * fills the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionDetail : MonoBehaviour
{
    public int no;
    public Sprite bgSprite;
    public Image iconImage;
    public Sprite lockSprite;
    public Sprite unlockSprite;
    public Text titleText;
    public string title;
    public bool isLocked;
    public MissionSelection missionSelection;

    // Use this for initialization
    void Start()
    {

    }
    public void SetMissionDetail(int unlockedMission)
    {
        // Missions numbered up to the unlocked count are open. Example: with unlockedMission 3,
        // missions 1 to 3 show their titles and mission 4 shows Locked.
        if (no <= unlockedMission)
        {
            if (titleText)
            {
                titleText.text = title;
            }
            if (iconImage)
            {
                iconImage.sprite = unlockSprite;

            }
            isLocked = false;
        }
        else
        {
            isLocked = true;
            if (titleText)
            {
                titleText.text = "Locked";
            }
            if (iconImage)
            {
                iconImage.sprite = lockSprite;

            }
        }
    }
    public void OpenMission()
    {
        // Pressing the button does nothing until a MissionSelection is assigned.
        if (!missionSelection)
        {
            return;
        }
        missionSelection.ShowPopUp(this);
    }
}
