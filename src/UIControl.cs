using UnityEngine;

/// <summary>
/// The player's kill count and the HUD kill mark.
/// </summary>
public class UIControl : MonoBehaviour
{
    public GameObject killMark;
    public float killMarkTime = 1f;
    public int kills;

    public void GotAKill()
    {
        kills++;
        killMark.SetActive(true);
        CancelInvoke("HideKillMark");
        Invoke("HideKillMark", killMarkTime);
    }

    void HideKillMark()
    {
        killMark.SetActive(false);
    }
}
