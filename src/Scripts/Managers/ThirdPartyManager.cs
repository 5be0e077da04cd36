/*
 * Wraps the ad and analytics SDK calls used by the game. Start preloads the Nend full-board ad
 * with keys set in the inspector, and the banner and full-board methods forward straight to the
 * SDK. The reward-movie coroutine loads the AdMob ad if it isn't ready, shows it, and waits frame
 * by frame for it to close. It opens the hint dialog only if a reward was reported. Being an
 * IEnumerator, the coroutine does nothing unless a caller iterates it, for example with
 * StartCoroutine.
 */
using System;
using System.Collections;
using Firebase.Analytics;
using GoogleMobileAds.Api;
using NendUnityPlugin.AD;
using UnityEngine;

namespace Solleren {
    /// <summary>
    /// 外部 SDK(広告・解析)の呼び出しを管理するクラス.
    /// </summary>
    public class ThirdPartyManager : BaseManagerBehaviour<ThirdPartyManager> {
        #region InspectorVariable

        /// <summary>
        /// Nend バナー広告.
        /// </summary>
        [Header("Nend")]
        [SerializeField] private NendAdBanner AdNendBanner;

        /// <summary>
        /// Nend 全画面広告の API キー.
        /// </summary>
        [SerializeField] private string NendFullBoardApiKey;

        /// <summary>
        /// Nend 全画面広告の枠 ID.
        /// </summary>
        [SerializeField] private string NendFullBoardSpotId;

        /// <summary>
        /// AdMob 動画リワード広告のユニット ID.
        /// </summary>
        [Header("AdMob")]
        [SerializeField] private string AdMobRewardMovieUnitId;


        #endregion

        #region UnityEventFunction

        private void Start() {
            // Loading at start lets OnShowFullBoard show an ad already fetched.
            NendAdInterstitial.Instance.Load(NendFullBoardApiKey, NendFullBoardSpotId);
        }

        #endregion

        #region Nend

        /// <summary>
        /// バナー広告を表示する.
        /// </summary>
        public void OnShowAdNendBanner() {
            // AdNendBanner is an inspector reference; if it is unassigned this throws
            // NullReferenceException.
            AdNendBanner.Show();
        }

        /// <summary>
        /// バナー広告を隠す.
        /// </summary>
        public void OnHideAdNendBanner() {
            AdNendBanner.Hide();
        }

        /// <summary>
        /// 全画面広告を表示する.
        /// </summary>
        public void OnShowFullBoard() {
            NendAdInterstitial.Instance.Show();
        }

        #endregion

        #region AdMob

        /// <summary>
        /// 動画リワード広告を再生し、見終わったらヒントダイアログを開く.
        /// </summary>
        public IEnumerator OnPlayAdMobRewardMovie() {
            // The ad object is a shared instance, so every handler added below is removed before
            // the coroutine finishes.
            RewardBasedVideoAd rewardAd = RewardBasedVideoAd.Instance;

            if (!rewardAd.IsLoaded()) {
                bool isFailed = false;
                // The lambda captures the local flag, so the wait loop sees it change when the
                // event fires.
                EventHandler<AdFailedToLoadEventArgs> onFailed = (sender, args) => { isFailed = true; };
                rewardAd.OnAdFailedToLoad += onFailed;
                rewardAd.LoadAd(new AdRequest.Builder().Build(), AdMobRewardMovieUnitId);

                // Polls once per frame until the ad loads or a load failure is reported.
                while (!rewardAd.IsLoaded() && !isFailed) {
                    yield return UtilityManager.OneFrame;
                }

                rewardAd.OnAdFailedToLoad -= onFailed;

                // 読み込めなかった時(オフライン・在庫なし)は再生しない.
                if (isFailed) {
                    yield break;
                }
            }

            // These fresh flags are captured by the handlers, so each call tracks only its own
            // showing.
            bool isRewarded = false;
            bool isClosed = false;
            EventHandler<Reward> onRewarded = (sender, reward) => { isRewarded = true; };
            EventHandler<EventArgs> onClosed = (sender, args) => { isClosed = true; };

            rewardAd.OnAdRewarded += onRewarded;
            rewardAd.OnAdClosed += onClosed;
            // The handlers are attached before Show so events raised during Show are caught.
            rewardAd.Show();

            while (!isClosed) {
                yield return UtilityManager.OneFrame;
            }

            // 報酬の通知が閉じた通知より後に届くことがあるので 1 フレーム待つ.
            yield return UtilityManager.OneFrame;

            // The handlers are removed only after the extra frame, so a late reward still sets
            // isRewarded.
            rewardAd.OnAdRewarded -= onRewarded;
            rewardAd.OnAdClosed -= onClosed;

            // A movie closed without a reward leaves isRewarded false, and no dialog opens.
            if (isRewarded) {
                GameManager.Instance.OnSwitchEvent(GameEvent.HINT_DIALOG);
            }
        }

        #endregion

        #region Firebase

        /// <summary>
        /// Firebase Analytics にイベントを送る.
        /// </summary>
        /// <param name="eventName">イベント名.</param>
        public void OnFirebaseAnalyticsSendLogEvent(string eventName) {
            // The name goes through unchanged, with no parameters attached.
            FirebaseAnalytics.LogEvent(eventName);
        }

        #endregion
    }
}
