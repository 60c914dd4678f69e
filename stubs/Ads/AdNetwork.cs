// Stand-in for the ad network's SDK (not the ad network): it shows no ad. Asked for an interstitial,
// it reports one shown at once; a banner click comes from the host.
using System;
using UnityEngine;

namespace Ads
{
    public static class AdNetwork
    {
        public static event Action InterstitialShown;
        public static event Action BannerClicked;

        public static void ShowInterstitial()
        {
            Debug.Log("Ad: interstitial shown");
            if (InterstitialShown != null) InterstitialShown();
        }

        /// <summary>The host's part: the player clicks the banner.</summary>
        public static void ClickBanner()
        {
            Debug.Log("Ad: banner clicked");
            if (BannerClicked != null) BannerClicked();
        }
    }
}
