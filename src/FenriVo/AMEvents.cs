/*
 * Turns the ad network's click and impression reports into static game events and passes
 * interstitial show requests through to it. Each nested class subscribes to the network in its
 * static constructor, which runs on first access to that class, such as adding a handler.
 */
namespace FenriVo
{
    public delegate void EmptyEventHandler();
}

/// <summary>
/// The ad network's reports, raised as the game's events, and its requests.
/// </summary>
public static class AMEvents
{
    public static class Ad
    {
        public static class Banner
        {
            public static event FenriVo.EmptyEventHandler Click;

            static Banner()
            {
                // The null check skips raising the event when nothing is subscribed.
                Ads.AdNetwork.BannerClicked += delegate { if (Click != null) Click(); };
            }
        }

        public static class Interstitial
        {
            public static event FenriVo.EmptyEventHandler Impression;

            static Interstitial()
            {
                Ads.AdNetwork.InterstitialShown += delegate { if (Impression != null) Impression(); };
            }

            public static void ShowInterstitial()
            {
                Ads.AdNetwork.ShowInterstitial();
            }
        }
    }
}
