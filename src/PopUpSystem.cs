/*
 * Fills the texts, icon and buttons of one shared panel and shows it; either button click hides
 * the panel and raises the matching static event for whoever has subscribed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Yes/no pop-up shared by the scene; listeners subscribe to YesButton/NoButton.
/// </summary>
public class PopUpSystem : MonoBehaviour
{
    public static PopUpSystem Instance;

    /// <summary>
    /// Static events, so a listener gets every yes or no click of every pop-up until it
    /// unsubscribes.
    /// </summary>
    public static event Action YesButton;
    public static event Action NoButton;

    public GameObject popUpPanel;
    public Text titleText;
    public Text messageText;
    public Text yesText;
    public Text noText;
    public Image iconImage;
    public Button yesButton;
    public Button noButton;

    GameObject activePopup;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        yesButton.onClick.AddListener(OnYesButtonClick);
        noButton.onClick.AddListener(OnNoButtonClick);
    }

    public void ShowPopUp(string title, string yesLabel, string noLabel, string message, Sprite icon, bool isSingleButton)
    {
        titleText.text = title;
        yesText.text = yesLabel;
        noText.text = noLabel;
        messageText.text = message;
        iconImage.sprite = icon;
        // With no sprite the icon object is hidden, so a text-only pop-up shows no empty image.
        iconImage.gameObject.SetActive(icon != null);
        noButton.gameObject.SetActive(!isSingleButton);

        popUpPanel.SetActive(true);
        activePopup = popUpPanel;
    }

    public GameObject getActivePopup()
    {
        return activePopup;
    }

    public void OnYesButtonClick()
    {
        // The panel is hidden before listeners run, so a listener that opens another pop-up leaves
        // it visible.
        popUpPanel.SetActive(false);
        if (YesButton != null)
        {
            YesButton();
        }
    }

    public void OnNoButtonClick()
    {
        popUpPanel.SetActive(false);
        if (NoButton != null)
        {
            NoButton();
        }
    }
}
