using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Asks the ads service for the banner, the interstitial after deaths and the rewarded video.
/// </summary>
public class AdManager : MonoBehaviour
{
    public string gameId;
    public bool testMode;

    void Start()
    {
        Advertisement.Initialize(gameId, testMode);
    }

    public void DisplayBanner()
    {
        Advertisement.Banner.Show("banner");
    }

    public void HideBanner()
    {
        Advertisement.Banner.Hide();
    }

    public void DisplayInterstitial()
    {
        Advertisement.Show("video");
    }

    public void DisplayVideo()
    {
        Advertisement.Show("rewardedVideo");
    }
}
