/*
 * Collects helpers that other scripts call through the manager's instance. Delayed actions and
 * post-deletion callbacks run as coroutines on this component's object, so they fire only while
 * that object stays alive and active. OnScreenShot is itself a coroutine: the caller has to start
 * it with StartCoroutine, and calling it alone does nothing. Share texts are read from the
 * SOCIAL_SHARE JSON through LoadManager and picked by DataManager.EpisodeCount through
 * EpisodeIndex. FormatStringsToLimitWidth wraps lines by an estimated width per character, not by
 * measured glyphs.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace Solleren {
    /// <summary>
    /// 汎用処理(待機・ノード削除・スクリーンショット・シェア・レビューなど)を管理するクラス.
    /// </summary>
    public class UtilityManager : BaseManagerBehaviour<UtilityManager> {
        #region Static

        /// <summary>
        /// コルーチンで 1 フレーム待つための待機.
        /// </summary>
        public static readonly WaitForEndOfFrame OneFrame = new WaitForEndOfFrame();

        /// <summary>
        /// デバッグモード(開発ビルド)か.
        /// </summary>
        public static bool IsDebugMode {
            // Debug.isDebugBuild is also true when running in the editor, so editor play counts as
            // debug mode.
            get { return Debug.isDebugBuild; }
        }

        #endregion

        #region Review

        /// <summary>
        /// アプリ内でレビューを依頼できるか(iOS).
        /// </summary>
        public bool IsCanReviewInApp {
            // Only the iOS player answers true; in the editor this is false, so OnAppReview takes
            // the store-page branch there.
            get { return Application.platform == RuntimePlatform.IPhonePlayer; }
        }

        /// <summary>
        /// アプリのレビューを依頼する(iOS はアプリ内、それ以外はストアのページを開く).
        /// </summary>
        public void OnAppReview() {
            if (IsCanReviewInApp) {
                UnityEngine.iOS.Device.RequestStoreReview();
                return;
            }

            // Every other platform opens the store page, which is built from this app's own bundle
            // identifier.
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        }

        #endregion

        #region Indicator

        /// <summary>
        /// 読み込み中のインジケーターを止める.
        /// </summary>
        public void OnIndicatorStop() {
            Handheld.StopActivityIndicator();
        }

        #endregion

        #region Invoke

        /// <summary>
        /// 指定秒数後に処理を実行する.
        /// </summary>
        /// <param name="action">実行する処理.</param>
        /// <param name="seconds">待つ秒数.</param>
        public void OnInvoke(Action action, float seconds) {
            // If this object is deactivated or destroyed before the delay ends, the action never
            // runs. A null action throws only when the delay is over.
            StartCoroutine(InvokeAfter(action, seconds));
        }

        private IEnumerator InvokeAfter(Action action, float seconds) {
            yield return new WaitForSeconds(seconds);

            action();
        }

        #endregion

        #region Node

        /// <summary>
        /// テンプレート("BaseNode")以外の子ノードを削除し、削除が終わった後にコールバックを呼ぶ.
        /// </summary>
        /// <param name="parent">親.</param>
        /// <param name="callback">削除後の処理.</param>
        public void OnRemoveChildNode(Transform parent, Action callback = null) {
            // Destroy takes effect only at the end of the frame, so childCount and the child
            // indices stay unchanged while this loop runs.
            for (int i = parent.childCount - 1; 0 <= i; i--) {
                Transform child = parent.GetChild(i);

                // Every child whose name is exactly "BaseNode" is kept, even if there are several;
                // any other name is destroyed.
                if (child.name != "BaseNode") {
                    Destroy(child.gameObject);
                }
            }

            if (null != callback) {
                // The callback is put off by one frame, because the destroyed children are still
                // under parent until then. An empty parent still waits that frame, and with no
                // callback nothing is scheduled.
                StartCoroutine(RemoveChildNodeCallback(callback));
            }
        }

        private IEnumerator RemoveChildNodeCallback(Action callback) {
            // 削除が反映されるまで待つ.
            yield return OneFrame;

            callback();
        }

        #endregion

        #region ScreenShot

        /// <summary>
        /// 画面の範囲(0〜1 の割合)を撮影してコールバックに渡す.
        /// </summary>
        /// <param name="max">範囲の右上.</param>
        /// <param name="min">範囲の左下.</param>
        /// <param name="callback">撮影したテクスチャを受け取る処理.</param>
        public IEnumerator OnScreenShot(Vector2 max, Vector2 min, Action<Texture2D> callback) {
            // 描画が終わるまで待つ.
            yield return OneFrame;

            // min and max are fractions of the screen, measured from the bottom-left. For a
            // 1080x1920 screen with min (0, 0.25) and max (1, 0.75), this gives x 0, y 480, width
            // 1080 and height 960.
            int x = Mathf.RoundToInt(Screen.width * min.x);
            int y = Mathf.RoundToInt(Screen.height * min.y);
            // Max keeps the texture at least one pixel wide and tall when max is not beyond min on
            // an axis.
            int width = Mathf.Max(1, Mathf.RoundToInt(Screen.width * (max.x - min.x)));
            int height = Mathf.Max(1, Mathf.RoundToInt(Screen.height * (max.y - min.y)));

            Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
            // ReadPixels copies from the active render target, whose origin is at the bottom-left,
            // into the texture's corner at 0, 0.
            texture.ReadPixels(new Rect(x, y, width, height), 0, 0);
            // Apply uploads the read pixels so the texture can be drawn. The texture is handed to
            // the callback and is not destroyed here.
            texture.Apply();

            if (null != callback) {
                callback(texture);
            }
        }

        #endregion

        #region Social

        /// <summary>
        /// SNS にシェアする(Common/SocialShare の現在のエピソードの文言).
        /// </summary>
        /// <param name="type">シェア先.</param>
        public void OnShareSocial(SocialType type) {
            // The share JSON is loaded and parsed again on every call.
            string json = LoadManager.Instance.OnGetJson(JsonType.SOCIAL_SHARE);
            SocialShareClass share = JsonUtility.FromJson<SocialShareClass>(json);

            switch (type) {
                case SocialType.TWITTER: {
                    // A null or empty list only logs and opens nothing.
                    if (null == share.TwitterShareList || 0 == share.TwitterShareList.Length) {
                        Utility.Log("TwitterShareList is empty.");
                        return;
                    }

                    TwitterShareClass twitter = share.TwitterShareList[EpisodeIndex(share.TwitterShareList.Length)];
                    // The message is percent-encoded so that spaces, line breaks and '&' survive
                    // inside the query string.
                    Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(twitter.Message));
                }
                    break;

                case SocialType.LINE: {
                    if (null == share.LINEShareList || 0 == share.LINEShareList.Length) {
                        Utility.Log("LINEShareList is empty.");
                        return;
                    }

                    LINEShareClass line = share.LINEShareList[EpisodeIndex(share.LINEShareList.Length)];
                    Application.OpenURL("https://line.me/R/msg/text/?" + Uri.EscapeDataString(line.Message));
                }
                    break;
            }
        }

        /// <summary>
        /// 現在のエピソードに当たるリストの番号(リストより先のエピソードは最後の番号).
        /// </summary>
        private int EpisodeIndex(int length) {
            // For example, with a list of 5: EpisodeCount 3 gives index 2, EpisodeCount 7 gives 4,
            // and EpisodeCount 0 gives 0.
            return Mathf.Clamp(DataManager.EpisodeCount - 1, 0, length - 1);
        }

        #endregion

        #region Text

        /// <summary>
        /// 1 行が指定の幅に収まるように改行を入れる(全角は fontSize、半角は fontSize / 2 の幅として数える).
        /// </summary>
        /// <returns>改行を入れた文字列.</returns>
        /// <param name="text">文字列.</param>
        /// <param name="fontSize">フォントサイズ.</param>
        /// <param name="width">1 行の幅.</param>
        public string FormatStringsToLimitWidth(string text, float fontSize, float width) {
            // Both null and "" give an empty string.
            if (string.IsNullOrEmpty(text)) {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            float lineWidth = 0f;

            for (int i = 0; i < text.Length; i++) {
                char c = text[i];

                // 元の改行は残す.
                if ('\n' == c) {
                    sb.Append(c);
                    lineWidth = 0f;
                    continue;
                }

                // リッチテキストのタグは幅に数えず、途中で改行しない.
                if ('<' == c) {
                    // For "<b>abc</b>", the whole "<b>" is copied in one step and i jumps to its
                    // '>'. A '<' with no later '>' gives -1, so that '<' falls through and is
                    // counted as an ordinary character.
                    int tagEnd = text.IndexOf('>', i);
                    if (i < tagEnd) {
                        sb.Append(text, i, tagEnd - i + 1);
                        i = tagEnd;
                        continue;
                    }
                }

                // Characters below 0x80 count as half width. With fontSize 20 and width 100, ten
                // ASCII letters fit on a line and the eleventh starts a new one, while only five
                // full-width characters fit.
                float charWidth = (c < 0x80) ? fontSize / 2f : fontSize;
                // Because lineWidth must be above 0, a single character wider than width is still
                // placed on its own line instead of producing an empty line.
                if (0f < lineWidth && width < lineWidth + charWidth) {
                    sb.Append('\n');
                    lineWidth = 0f;
                }

                sb.Append(c);
                lineWidth += charWidth;
            }

            return sb.ToString();
        }

        #endregion
    }
}
