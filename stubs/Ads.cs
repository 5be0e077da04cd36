// Stand-ins for the AdMob SDK (GoogleMobileAds.Api) and Firebase Analytics (Firebase.Analytics) that the game's
// ThirdPartyManager calls: a reward movie "plays" on Show and reports it was watched; events are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        bool m_Loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        /// <summary>A load here always gives the movie, so it never fails.</summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } }
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// The request and unit id are ignored, and OnAdLoaded fires inside this call. The AdMob
        /// SDK loads over the network and reports later.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_Loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => m_Loaded;

        /// <summary>The movie plays to its end: the viewer is rewarded, then the ad closes.</summary>
        public void Show()
        {
            if (!m_Loaded) return;
            m_Loaded = false;
            Debug.Log("[AdMob] reward movie watched");
            OnAdRewarded?.Invoke(this, new Reward { Type = "hint", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        /// <summary>Events logged, in order.</summary>
        public static readonly List<string> Events = new List<string>();

        public static void LogEvent(string name)
        {
            Events.Add(name);
            Debug.Log("[Analytics] " + name);
        }
    }
}

