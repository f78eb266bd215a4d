/*
 * Manages interstitial and rewarded ads through Unity Ads and reports ad timing to Unity
 * Analytics. ShowAd plays an interstitial only when 180 seconds have passed since the stored time,
 * ads are still enabled, the turn is between 1 and 10 and an ad is ready. On every call, ShowAd
 * also counts down the three reward cooldowns kept in GameLogic. ShowRewardedAd picks one of four
 * callbacks by selection. Each callback shows the result text and, for a finished video, grants
 * its reward and flags the rewarded view in GameLogic; the ant and food rewards also start their
 * cooldown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Ads : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Start, so other code can reach this component once its Start has run.
    /// </summary>
    public static Ads adInstance;
    public Button disableAdsButton;
    public Button getAntsButton;
    public Button getCHDButton;
    public Button getProtButton;
    public Text watchAdResultText;
    public Button adMenuButton;

    /// <summary>
    /// Time.time of the last interstitial or SetStartTime call. It starts at zero, so the first ad
    /// needs 180 seconds of game time unless SetStartTime moves the start.
    /// </summary>
    private float time;
    /// <summary>
    /// Cleared by DisableAds after a finished rewarded video and checked by ShowAd.
    /// </summary>
    private bool showAds = true;

    void Start()
    {
        adInstance = this;
    }

    //make it only possible to show an ad every 3 Min
    public void SetStartTime()
    {
        time = Time.time;
    }

    public void ShowAd()
    {
        if(Time.time - time >= 180 && showAds && GameLogic.instance.turn < 11 && GameLogic.instance.turn > 0 && Advertisement.IsReady())
        {
            Advertisement.Show();
            // The gap is measured before the stored time is reset, so the analytics event reports
            // the real seconds between ads.
            float passedTime = Time.time - time;
            time = Time.time;
            //analytic output
            Analytics.CustomEvent("TimeBetweenAds",new Dictionary<string, object>
            {
                { "secs", passedTime }
            });

            TutorialControl.instance.ShowTutorial("ads");
        }

        // countdowns until rewardedVideo can be shown
        if (GameLogic.instance.getAntsCounter > 0)
            GameLogic.instance.getAntsCounter--;

        // Each cooldown drops by one per ShowAd call, whether or not an interstitial played, and
        // never goes below zero.
        if (GameLogic.instance.getCHDCounter > 0)
            GameLogic.instance.getCHDCounter--;

        if (GameLogic.instance.getProtCounter > 0)
            GameLogic.instance.getProtCounter--;
    }

    public void ShowRewardedAd(int selection)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // Selections 0 to 3 map to disable-ads, workers, carbon and protein. Any other value
            // leaves options null, so the video plays with no reward callback.
            ShowOptions options = null;
            if (selection == 0)
                options = new ShowOptions { resultCallback = DisableAds };
            else if (selection == 1)
                options = new ShowOptions { resultCallback = GetWorkers };
            else if (selection == 2)
                options = new ShowOptions { resultCallback = GetCHD };
            else if (selection == 3)
                options = new ShowOptions { resultCallback = GetProt };

            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // Shown when no rewarded video is ready.
            watchAdResultText.text = "<color=red>Can't reach server</color>";
        }
    }

    private void GetWorkers(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                getAntsButton.interactable = false;
                watchAdResultText.text = "<color=green>Success!</color>";
                // A finished video grants 5 workers, sets Score to 0, flags the rewarded view and
                // starts a cooldown of 24 ShowAd calls.
                GameLogic.instance.WorkerAnts += 5;
                GameLogic.instance.hasWatchedRewardedAd = true;
                GameLogic.instance.Score = 0;
                GameLogic.instance.getAntsCounter = 24;
                break;
            case ShowResult.Skipped:
                watchAdResultText.text = "<color=red>The video was skipped before reaching the end.</color>";
                break;
            case ShowResult.Failed:
                watchAdResultText.text = "<color=red>The video failed to be shown.</color>";
                break;
            default:
                break;
        }
    }

    private void DisableAds(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                disableAdsButton.interactable = false;
                watchAdResultText.text = "<color=green>Success!</color>";
                // Stops ShowAd from playing interstitials. Unlike the other rewards, it leaves
                // Score and the cooldowns untouched.
                showAds = false;
                GameLogic.instance.hasWatchedRewardedAd = true;
                break;
            case ShowResult.Skipped:
                watchAdResultText.text = "<color=red>The video was skipped before reaching the end.</color>";
                break;
            case ShowResult.Failed:
                watchAdResultText.text = "<color=red>The video failed to be shown.</color>";
                break;
            default:
                break;
        }
    }

    private void GetCHD(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                getCHDButton.interactable = false;
                watchAdResultText.text = "<color=green>Success!</color>";
                // Same pattern as the worker reward, granting 50 carbon food with its own
                // cooldown.
                GameLogic.instance.FoodCarbon += 50;
                GameLogic.instance.Score = 0;
                GameLogic.instance.hasWatchedRewardedAd = true;
                GameLogic.instance.getCHDCounter = 24;
                break;
            case ShowResult.Skipped:
                watchAdResultText.text = "<color=red>The video was skipped before reaching the end.</color>";
                break;
            case ShowResult.Failed:
                watchAdResultText.text = "<color=red>The video failed to be shown.</color>";
                break;
            default:
                break;
        }
    }

    private void GetProt(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                getProtButton.interactable = false;
                watchAdResultText.text = "<color=green>Success!</color>";
                // Protein version of the food reward: 50 protein and a separate cooldown counter.
                GameLogic.instance.FoodProtein += 50;
                GameLogic.instance.Score = 0;
                GameLogic.instance.hasWatchedRewardedAd = true;
                GameLogic.instance.getProtCounter = 24;
                break;
            case ShowResult.Skipped:
                watchAdResultText.text = "<color=red>The video was skipped before reaching the end.</color>";
                break;
            case ShowResult.Failed:
                watchAdResultText.text = "<color=red>The video failed to be shown.</color>";
                break;
            default:
                break;
        }
    }
}
