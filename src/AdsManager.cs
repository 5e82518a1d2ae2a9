/*
 * Shows Unity video, rewarded-video and banner ads. Video placements go through the Monetization
 * SDK and banners through the Advertisement SDK. Each show call starts a coroutine that polls
 * until its placement is ready and then shows it. GlobalVariables.noAds blocks plain video and
 * banner ads but not rewarded ones. A fully watched rewarded ad hides the banner, bumps
 * GlobalVariables.gameTimes and reloads the MainGame scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;


public class AdsManager : MonoBehaviour
{
    bool testMode;
    string gameId = "YOUR_GAME_ID";
    string placementId_video = "video";
    string placementId_rewardedvideo = "rewardedVideo";
    string placementId_banner = "banner";

    void Awake()
    {
    }
    void Start()
    {
        Monetization.Initialize(gameId, testMode);
        // The Advertisement SDK is initialized only when ads are allowed, and the banner methods
        // check the same flag before using it.
        if (!GlobalVariables.noAds)
        {
            Advertisement.Initialize(gameId, testMode);
        }
    }
    public void ShowAd()
    {
        if (!GlobalVariables.noAds)
        {
            StartCoroutine(ShowAdWhenReady());
        }

    }

    public void ShowBannerAd()
    {
        if (!GlobalVariables.noAds)
        {
            StartCoroutine(ShowBannerWhenReady());
        }
    }

    /// <summary>
    /// This path does not check noAds, so rewarded ads still play when ads are turned off.
    /// </summary>
    public void ShowRewardedAd()
    {
        StartCoroutine(ShowAdWhenReady(true));
    }
    IEnumerator ShowAdWhenReady(bool reward = false)
    {
        var placementId = reward ? placementId_rewardedvideo : placementId_video;
        // There is no timeout, so the coroutine keeps polling until the placement is ready or this
        // object stops.
        while (!Monetization.IsReady(placementId))
        {
            yield return new WaitForSeconds(0.25f);
        }

        // If the content is not show-ad content, the cast gives null and nothing is shown.
        ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;

        if (ad != null)
        {
            if (reward)
            {
                ad.Show(AdFinished);
            }
            else
            {
                ad.Show();
            } 
        }
    }
    IEnumerator ShowBannerWhenReady()
    {
        while (!Advertisement.IsReady(placementId_banner))
        {
            yield return new WaitForSeconds(0.5f);
        }

        Advertisement.Banner.Show(placementId_banner);
    }

    /// <summary>
    /// Only a Finished result grants the reward; a skipped or failed ad leaves the scene unchanged.
    /// </summary>
    void AdFinished(UnityEngine.Monetization.ShowResult result)
    {
        if (result == UnityEngine.Monetization.ShowResult.Finished)
        {
            HideBannerAd();
            GlobalVariables.gameTimes++;
            SceneManager.LoadScene("MainGame");
        }
    }

    public bool isAdReady(bool rewarded = false)
    {
        if (rewarded)
        {
            return Monetization.IsReady(placementId_rewardedvideo);
        }
        
        return Monetization.IsReady(placementId_video);

    }
    
    public void RandomAds()
    {
        // The upper bound is exclusive, so random is 0 to 9; only 7, 8 and 9 show an ad, a 3 in 10
        // chance.
        int random = Random.Range(0, 10);
        if (random > 6)
        {
            ShowAd();
        }
    }

    public void HideBannerAd()
    {
        if (!GlobalVariables.noAds)
        {
            Advertisement.Banner.Hide();
        }
    }
}
