/*
 * Shows Audience Network banner, interstitial and rewarded video ads through one scene instance,
 * reached by the static field set in Awake. The PlayerPrefs flag written by RemoveAds blocks
 * banners and interstitials but not rewarded videos. Each interstitial or rewarded call builds a
 * fresh ad, shows it as soon as it loads, disposes it on close or failure and reports back through
 * the caller's callbacks.
 */
using System;
using AudienceNetwork;
using UnityEngine;

namespace MainGame
{
    /// <summary>
    /// 广告管理: 横幅, 插屏, 激励视频 (Audience Network)
    /// </summary>
    public class ADManager : MonoBehaviour
    {
        public const string BANNER_PLACEMENT_ID = "BANNER_PLACEMENT_ID_PLACEHOLDER";
        public const string INTERSTITIAL_PLACEMENT_ID = "INTERSTITIAL_PLACEMENT_ID_PLACEHOLDER";
        public const string REWARDED_PLACEMENT_ID = "REWARDED_PLACEMENT_ID_PLACEHOLDER";

        public static ADManager instance;

        private AdView m_banner;

        /// <summary>
        /// 已购买去广告: 不再显示横幅和插屏
        /// </summary>
        public bool isRemovedAds
        {
            get { return PlayerPrefs.GetInt("removed_ads") == 1; }
        }

        void Awake()
        {
            instance = this;
        }

        public void RemoveAds()
        {
            PlayerPrefs.SetInt("removed_ads", 1);
            HideBanner();
        }

        public void ShowBanner()
        {
            // A banner that is already loading or showing is kept, so repeated calls never stack
            // banners.
            if (isRemovedAds || m_banner != null)
            {
                return;
            }
            AdView banner = new AdView(BANNER_PLACEMENT_ID, AdSize.BANNER_HEIGHT_50);
            m_banner = banner;
            banner.AdViewDidLoad = () => banner.Show(AdPosition.BOTTOM);
            banner.LoadAd();
        }

        public void HideBanner()
        {
            if (m_banner != null)
            {
                m_banner.Dispose();
                m_banner = null;
            }
        }

        public void ShowRewardAds(Action onFinished, Action onFailed)
        {
            RewardedVideoAd ad = new RewardedVideoAd(REWARDED_PLACEMENT_ID);
            ad.RewardedVideoAdDidLoad = () => ad.Show();
            ad.RewardedVideoAdComplete = () =>
            {
                if (onFinished != null) onFinished();
            };
            // Closing only disposes the ad; onFinished comes from the complete callback alone, so
            // a video closed before completing calls neither onFinished nor onFailed.
            ad.RewardedVideoAdDidClose = () => ad.Dispose();
            ad.RewardedVideoAdDidFailWithError = error =>
            {
                Debug.Log("RewardedVideoAd failed: " + error);
                ad.Dispose();
                if (onFailed != null) onFailed();
            };
            ad.LoadAd();
        }

        public void ShowIntAds(Action onClosed)
        {
            if (isRemovedAds)
            {
                // onClosed still runs when ads are removed, so the caller's flow goes on as if the
                // ad had closed.
                if (onClosed != null) onClosed();
                return;
            }
            InterstitialAd ad = new InterstitialAd(INTERSTITIAL_PLACEMENT_ID);
            ad.InterstitialAdDidLoad = () => ad.Show();
            ad.InterstitialAdDidClose = () =>
            {
                ad.Dispose();
                if (onClosed != null) onClosed();
            };
            ad.InterstitialAdDidFailWithError = error =>
            {
                Debug.Log("InterstitialAd failed: " + error);
                ad.Dispose();
                // Failure also ends in onClosed, so the caller sees a failed interstitial the same
                // way as a closed one.
                if (onClosed != null) onClosed();
            };
            ad.LoadAd();
        }
    }
}
