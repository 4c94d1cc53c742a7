// Stand-in for the Audience Network (Facebook ads) SDK: every ad fills at once; a shown interstitial closes at once;
// a shown rewarded video completes, then closes; the banner shows or hides. Each prints what it does.
using UnityEngine;

namespace AudienceNetwork
{
    public class AdView
    {
        readonly string m_placementId;
        public FBAdViewBridgeCallback AdViewDidLoad;

        /// <summary>
        /// The size is ignored in this stub, while the SDK's AdView uses it for the banner's
        /// height.
        /// </summary>
        public AdView(string placementId, AdSize size) { m_placementId = placementId; }

        public void LoadAd()
        {
            Debug.Log("[AudienceNetwork] banner " + m_placementId + " loaded");
            if (AdViewDidLoad != null) AdViewDidLoad();
        }

        public bool Show(AdPosition position)
        {
            Debug.Log("[AudienceNetwork] banner shown at " + position);
            return true;
        }

        public void Dispose() { Debug.Log("[AudienceNetwork] banner hidden"); }
    }

    public class InterstitialAd
    {
        readonly string m_placementId;
        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad;
        public FBInterstitialAdBridgeCallback InterstitialAdDidClose;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) { m_placementId = placementId; }

        public void LoadAd()
        {
            if (InterstitialAdDidLoad != null) InterstitialAdDidLoad();
        }

        /// <summary>
        /// The close callback runs at once in this stub, while the SDK calls it only when the user
        /// dismisses the ad.
        /// </summary>
        public bool Show()
        {
            Debug.Log("[AudienceNetwork] interstitial " + m_placementId + " shown, closed");
            if (InterstitialAdDidClose != null) InterstitialAdDidClose();
            return true;
        }

        public void Dispose() { Debug.Log("[AudienceNetwork] interstitial " + m_placementId + " disposed"); }
    }

    public class RewardedVideoAd
    {
        readonly string m_placementId;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidLoad;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdComplete;
        public FBRewardedVideoAdBridgeCallback RewardedVideoAdDidClose;
        public FBRewardedVideoAdBridgeErrorCallback RewardedVideoAdDidFailWithError;

        public RewardedVideoAd(string placementId) { m_placementId = placementId; }

        public void LoadAd()
        {
            if (RewardedVideoAdDidLoad != null) RewardedVideoAdDidLoad();
        }

        public bool Show()
        {
            Debug.Log("[AudienceNetwork] rewarded video " + m_placementId + " watched, closed");
            if (RewardedVideoAdComplete != null) RewardedVideoAdComplete();
            if (RewardedVideoAdDidClose != null) RewardedVideoAdDidClose();
            return true;
        }

        public void Dispose() { Debug.Log("[AudienceNetwork] rewarded video " + m_placementId + " disposed"); }
    }
}
