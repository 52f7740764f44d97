// Plain stand-ins for third-party Unity assets and services the game uses: the minimap (bl_MiniMap,
// bl_MiniMapItem), the Amplify Color image effect and the ads/analytics service (AdsManager), with no
// map drawing, no colour grading and no network. Not the vendors' code.
using System;
using System.Collections.Generic;
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}

public class bl_MiniMapItem : MonoBehaviour
{
    // Host: the item's icon on the map, if the scene has one.
    public GameObject icon;

    public void DestroyItem()
    {
        if (icon != null)
        {
            Destroy(icon);
        }
        enabled = false;
    }
}

public class AmplifyColorBase : MonoBehaviour
{
}

public sealed class AmplifyColorEffect : AmplifyColorBase
{
}

public enum RewardType
{
    Sniper = 0
}

public enum RewardVideoResults
{
    Complete = 0
}

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    // Host: the analytics events and screen hooks received, in order.
    [NonSerialized] public List<string> hostEvents = new List<string>();

    public event Action<RewardVideoResults, RewardType, int> OnRewardedVideoCallBack;

    void Awake()
    {
        Instance = this;
    }

    void Record(string entry)
    {
        (hostEvents ??= new List<string>()).Add(entry);
        Debug.Log("Ads: " + entry);
    }

    public void SetCanvas(GameObject canvas)
    {
        Record("SetCanvas " + (canvas != null ? canvas.name : "null"));
    }

    public void SetEvent(string eventName)
    {
        Record("Event " + eventName);
    }

    public bool HasRewardedVideo() => true;

    // The video is "watched" at once and always completes.
    public void ShowRewardedVideo(RewardType rewardType, int valueOfReward)
    {
        Record("RewardedVideo " + rewardType + " " + valueOfReward);
        OnRewardedVideoCallBack?.Invoke(RewardVideoResults.Complete, rewardType, valueOfReward);
    }

    public void OnGamePause()
    {
        Record("OnGamePause");
    }

    public void OnGameComplete()
    {
        Record("OnGameComplete");
    }

    public void OnGameFail()
    {
        Record("OnGameFail");
    }

    public void OnReplayButton()
    {
        Record("OnReplayButton");
    }

    public void OnHomeButton()
    {
        Record("OnHomeButton");
    }

    public void OnNextButton()
    {
        Record("OnNextButton");
    }

    // Nothing is sold: the pop-up is only noted.
    public void ShowRemoveAdsPopUp()
    {
        Record("ShowRemoveAdsPopUp");
    }

    // Nothing is rated: the pop-up is only noted.
    public void ShowRateUsPopUp()
    {
        Record("ShowRateUsPopUp");
    }
}
