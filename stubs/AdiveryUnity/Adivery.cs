/*
 * Stand-in for the Adivery ad SDK (an ad service, not rebuilt): no network. A prepared placement
 * is loaded at once; Show of a loaded one shows it, unloads it and, for a rewarded one, reports a
 * completed view. Shown keeps what was shown, for the host.
 */
using System;
using System.Collections.Generic;

namespace AdiveryUnity
{
    public class Adivery
    {
        public static List<string> shown = new List<string>();
        static HashSet<string> loaded = new HashSet<string>();
        static HashSet<string> rewarded = new HashSet<string>();
        static List<AdiveryListener> listeners = new List<AdiveryListener>();

        public static void Reset()
        {
            shown.Clear();
            loaded.Clear();
            rewarded.Clear();
            listeners.Clear();
        }

        public static void Configure(string appId) { }

        public static void PrepareInterstitialAd(string placementId)
        {
            loaded.Add(placementId);
            listeners.ForEach(l => l.OnInterstitialAdLoaded?.Invoke(null, placementId));
        }

        public static void PrepareRewardedAd(string placementId)
        {
            loaded.Add(placementId);
            rewarded.Add(placementId);
            listeners.ForEach(l => l.OnRewardedAdLoaded?.Invoke(null, placementId));
        }

        public static void AddListener(AdiveryListener listener) => listeners.Add(listener);

        public static bool IsLoaded(string placementId) => loaded.Contains(placementId);

        public static void Show(string placementId)
        {
            if (loaded.Remove(placementId))
            {
                shown.Add(placementId);
                if (rewarded.Contains(placementId))
                {
                    var reward = new AdiveryReward { PlacementId = placementId, IsRewarded = true };
                    listeners.ForEach(l => l.OnRewardedAdClosed?.Invoke(null, reward));
                }
            }
        }
    }

    public class AdiveryListener
    {
        public EventHandler<AdiveryError> OnError;
        public EventHandler<string> OnInterstitialAdLoaded;
        public EventHandler<string> OnRewardedAdLoaded;
        public EventHandler<AdiveryReward> OnRewardedAdClosed;
    }

    public class BannerAd
    {
        string placementId;
        public event EventHandler OnAdLoaded;

        /// <summary>
        /// Type and position are dropped here, whereas the SDK sizes and places the banner by them.
        /// </summary>
        public BannerAd(string placementId, int type, int position) => this.placementId = placementId;

        public void LoadAd() => OnAdLoaded?.Invoke(this, EventArgs.Empty);
        public void Show() => Adivery.shown.Add(placementId);
    }
}
