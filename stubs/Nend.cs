// Stand-in for the Nend ad SDK (NendUnityPlugin.*): no ad network here. The native ad client loads no ad
// (it reports the failure) unless a test hands it one; the banner and the interstitial only keep their state.
using System;
using System.Collections;
using UnityEngine;

namespace NendUnityPlugin.Common
{
    public static class NendUtils
    {
        [Serializable]
        public class AccountEntry
        {
            public string apiKey = string.Empty;
            public int spotID;
        }

        [Serializable]
        public class Account
        {
            public AccountEntry android = new AccountEntry();
            public AccountEntry iOS = new AccountEntry();
        }
    }
}

namespace NendUnityPlugin.AD.Native
{
    public interface INativeAd
    {
        string PromotionName { get; }
        string ShortText { get; }
        string LongText { get; }
        IEnumerator LoadAdImage(Action<Texture2D> callback);
        IEnumerator LoadLogoImage(Action<Texture2D> callback);
        void Activate(GameObject adObject, GameObject prText);
        event EventHandler AdClicked;
    }

    public interface INativeAdClient
    {
        void LoadNativeAd(Action<INativeAd, int, string> callback);
        void EnableAutoReload(double interval, Action<INativeAd, int, string> callback);
        void DisableAutoReload();
    }

    /// <summary>An ad a test hands in: its texts and image size.</summary>
    public class StandInNativeAd : INativeAd
    {
        public string PromotionName { get; set; } = string.Empty;
        public string ShortText { get; set; } = string.Empty;
        public string LongText { get; set; } = string.Empty;
        public int ImageWidth = 300, ImageHeight = 180;
        public GameObject ActivatedOn { get; private set; }
        public event EventHandler AdClicked;

        public IEnumerator LoadAdImage(Action<Texture2D> callback)
        {
            yield return null;
            callback(new Texture2D(ImageWidth, ImageHeight));
        }

        public IEnumerator LoadLogoImage(Action<Texture2D> callback)
        {
            yield return null;
            callback(new Texture2D(ImageHeight, ImageHeight));
        }

        public void Activate(GameObject adObject, GameObject prText) { ActivatedOn = adObject; }
        public void Click() => AdClicked?.Invoke(this, EventArgs.Empty);
    }

    public static class NativeAdClientFactory
    {
        /// <summary>The ad the next load gives; null (no ad) unless a test sets it.</summary>
        public static INativeAd NextAd;

        public static INativeAdClient NewClient(string spotId, string apiKey) => new Client(spotId);

        class Client : INativeAdClient
        {
            readonly string m_SpotId;
            public Client(string spotId) { m_SpotId = spotId; }

            public void LoadNativeAd(Action<INativeAd, int, string> callback)
            {
                INativeAd ad = NextAd;
                NextAd = null;
                if (ad != null) callback(ad, 200, string.Empty);
                else callback(null, 204, "No ad for spot " + m_SpotId);
            }

            public void EnableAutoReload(double interval, Action<INativeAd, int, string> callback) { }
            public void DisableAutoReload() { }
        }
    }
}

namespace NendUnityPlugin.AD
{
    /// <summary>The banner: shown or hidden, nothing drawn.</summary>
    public class NendAdBanner : MonoBehaviour
    {
        public bool IsShown { get; private set; }
        public void Show() { IsShown = true; }
        public void Hide() { IsShown = false; }
    }

    /// <summary>The full-board (interstitial) ad: it counts the times it was shown.</summary>
    public class NendAdInterstitial
    {
        public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();
        public int ShownCount { get; private set; }
        public void Load(string apiKey, string spotId) { }
        public void Show() { ShownCount++; Debug.Log("[Nend] full board shown"); }
    }
}
