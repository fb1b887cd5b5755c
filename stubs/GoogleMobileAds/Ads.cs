// Stand-in for the Google Mobile Ads plug-in's ad classes (an ad service, not rebuilt): no network;
// LoadAd loads an empty ad at once.
using System;

namespace GoogleMobileAds.Api
{
    public class AdSize { }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show() => Console.WriteLine("Interstitial ad shown: " + adUnitId);
        public void Destroy() => loaded = false;
    }
}
