/*
 * Drives the home screen UI: it fills app icon slots from the home data, keeps a digit-sprite
 * clock in step with the game's current time, shows the month, and opens or closes an in-game web
 * view. OnInit must run before OnInitWebview, because it computes the static web view margins that
 * the web view then reads. Update counts elapsed seconds into a static counter and redraws the
 * clock at each minute. The zoom animations play on the Animation component cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solleren
{
    public class HomeCanvasController : BaseCanvasControllerBehaviour<HomeCanvasController>
    {
        private static Animation UIAnimation;

        [SerializeField]
        private RectTransform
            ScreenParentRT,
            AppsParentRT,
            TimeParentRT;

        [Header("icon"), SerializeField]
        private Image[] IconImages;
        [SerializeField]
        private Button[] IconButtons;
        [SerializeField]
        private Image[] IconTextImage;

        [Header("Time"), SerializeField]
        private Image HourTenImage;
        [SerializeField]
        private Image HourOneImage, MinuteTenImage, MinuteOneImage;

        [SerializeField]
        private Image MonthImage;

        public static int WebviewMarginX;
        public static int WebviewMarginT;

        [SerializeField]
        private Sprite[] IconSprites, AppNameSprites, NumberSprites, MonthSprites;

        private static float m_timeSec;

        private static WebViewObject WebView;
        private static System.Action<string> ut;

        protected override void Awake()
        {
            base.Awake();

            // Keeps a 1242-unit reference width and scales the height by the screen aspect ratio,
            // e.g. a 1080x2340 screen gives 1242 * 2.1667 ≈ 2691.
            Config.SCREEN_CANVAS_SCALER_Y = 1242f * ((float)Screen.height / (float)Screen.width);

            UIAnimation = GetComponent<Animation>();
        }

        private void Update()
        {
            Instance.TimeUpdate();
        }

        private void TimeUpdate()
        {
            m_timeSec += Time.deltaTime;
            // Because OnInit seeds the counter with the current second, the first redraw lands
            // near the real minute boundary, e.g. starting at 14:37:45 the counter hits 60 about
            // 15 seconds later.
            if (m_timeSec >= 60f)
            {
                m_timeSec = 0f;
                Instance.InitTimeUI();
            }
        }

        /// <summary>
        /// Fills one slot per frame. IconTextImage and IconButtons must be at least as long as
        /// IconImages, since all three share the index.
        /// </summary>
        private System.Collections.IEnumerator SetApps()
        {
            for (int i = 0; i < IconImages.Length; i++)
            {
                Image appIconImage = Instance.IconImages[i];
                Image appNameImage = Instance.IconTextImage[i];
                Button appButton = Instance.IconButtons[i];

                if (i < HomeSceneController.HomeData.AppList.Length)
                {
                    AppClass data = HomeSceneController.HomeData.AppList[i];

                    // Clears earlier handlers so a repeated OnInit does not stack several switches
                    // on one click.
                    appButton.onClick.RemoveAllListeners();
                    appButton.onClick.AddListener(() =>
                    {
                        // A click only switches event once the prologue has ended, the game is on
                        // the home event, and no info panel is open.
                        if (DataManager.IsPrologueEnded && GameManager.CurrentGameEvent == GameEvent.HOME
                            && !InfoUIController.Instance.IsInfoActive)
                        {
                            GameManager.Instance.OnSwitchEvent(
                                HomeSceneController.Instance.ConvertStrToGameEvent(data.AppTag),
                                SwitchAnimType.NONE
                                );
                        }
                    });

                    // Matches the sprite by asset name; if no name matches, Array.Find returns
                    // null and the image gets no sprite.
                    appIconImage.sprite = System.Array.Find(IconSprites, (val) => { return val.name.Equals(data.AppIconImageFileName); });

                    appNameImage.sprite = System.Array.Find(AppNameSprites, (val) => { return val.name.Equals(data.AppNameImageFileName); });


                }
                else
                {
                    // Slots beyond the app list are hidden and made unclickable.
                    appIconImage.enabled = false;
                    appNameImage.enabled = false;

                    appButton.enabled = false;
                    appButton.interactable = false;
                }

                yield return UtilityManager.OneFrame;
            }
        }

        private void InitTimeUI()
        {
            System.DateTime dt = TimeManager.Instance.ConvertLongToDateTime(TimeManager.CurrentTime);

            // NumberSprites needs ten entries, indexed by digit. For 9:05 the hour tens image is
            // hidden, hour ones uses index 9, minute tens index 0 and minute ones index 5.
            Instance.HourTenImage.enabled = dt.Hour >= 10;
            Instance.HourTenImage.sprite = NumberSprites[dt.Hour / 10];
            Instance.HourOneImage.sprite = NumberSprites[dt.Hour % 10];

            Instance.MinuteTenImage.sprite = NumberSprites[dt.Minute / 10];
            Instance.MinuteOneImage.sprite = NumberSprites[dt.Minute % 10];
        }

        public void OnInit()
        {
            Instance.AppsParentRT.gameObject.SetActive(false);
            Instance.TimeParentRT.gameObject.SetActive(false);

            // Runs the coroutine on the GameManager, so it is bound to that object's lifetime
            // rather than this canvas.
            GameManager.Instance.StartCoroutine(Instance.SetApps());

            // 웹뷰마진 설정
            float webViewMarginY = Screen.height * (1f - Instance.ScreenParentRT.anchorMax.y);
            // The horizontal margin is the share of width outside the anchor span, e.g. anchors
            // 0.1 to 0.9 on 1000 px leave 200 px.
            float webViewMarginX = Screen.width * (1f -
                (Instance.ScreenParentRT.anchorMax.x - Instance.ScreenParentRT.anchorMin.x));

            // Scaled by the parent's local scale and truncated to whole pixels; OnInitWebview
            // reads these statics.
            WebviewMarginT = (int)(webViewMarginY * Instance.ScreenParentRT.parent.localScale.y);
            WebviewMarginX = (int)(webViewMarginX * Instance.ScreenParentRT.parent.localScale.x);

            // 시간 UI 시작
            m_timeSec = TimeManager.Instance.ConvertLongToDateTime(TimeManager.CurrentTime).Second;
            Instance.InitTimeUI();

            // 달 UI 설정
            string monthStr = HomeSceneController.HomeData.Month.ToMonthString();
            Sprite monthSprite = System.Array.Find(MonthSprites, (val) => { return val.name.Equals(monthStr); });
            Instance.MonthImage.sprite = monthSprite;
        }

        public void OnInitWebview()
        {
            // Does nothing unless the current game event is the apps event.
            if (GameManager.CurrentGameEvent == GameEvent.SOLLEREN_APPS)
            {
                CommonUIType[] disableTypes = { CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN };
                CommonUIController.Instance.OnSwitchClickEnabled(false, disableTypes);

                ThirdPartyManager.Instance.OnHideAdNendBanner();
                WebView = new GameObject("WebViewObject").AddComponent<WebViewObject>();

                WebView.Init((string msg) =>
                {
                    Debug.Log(message: string.Format("CallFromJS[{0}]", msg));
                }, false, "Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53", null, null, true);
                // The horizontal margin is split evenly between left and right; the bottom margin
                // is zero.
                WebView.SetMargins(WebviewMarginX / 2, WebviewMarginT, WebviewMarginX / 2, 0);

                WebView.LoadURL("http://webapps.example/app");
                WebView.SetVisibility(true);

                // Enables and slides in the close button once the page is visible.
                CommonUIController.Instance.OnSwitchClickEnabled(true, CommonUIType.APP_CLOSE_BTN);
                CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
            }
        }

        public void OnSwitchWebviewEnable(bool isEnable)
        {
            WebView.SetVisibility(isEnable);
            // Destroys the web view object whatever value isEnable has.
            Destroy(WebView.gameObject);
        }

        public void OnPlayAnimZoomIn()
        {
            UIAnimation["Home@IconsZoomIn"].layer = 99;
            // Plays at 0.6 speed when arriving from the prologue or title, otherwise at normal
            // speed.
            UIAnimation["Home@IconsZoomIn"].speed =
                GameManager.PreviousGameEvent == GameEvent.PROLOGUE || GameManager.PreviousGameEvent == GameEvent.TITLE
                ? 0.6f : 1f;

            UIAnimation.Play("Home@IconsZoomIn");
        }

        /// <summary>
        /// Sets the prologue-ended flag the icon click handlers check, then queues the home data's
        /// info event when its action type is SHOW.
        /// </summary>
        private void AnimIconsZoomInComplete()
        {
            if (!DataManager.IsPrologueEnded)
            {
                DataManager.IsPrologueEnded = true;
            }

            if (HomeSceneController.HomeData.InfoEvent.ActionType == InfoActiveType.SHOW)
            {
                InfoUIController.Instance.OnAddInfo(HomeSceneController.HomeData.InfoEvent);
            }
        }

        public void OnPlayAnimZoomOut()
        {
            UIAnimation["Home@IconsZoomOut"].layer = 99;
            UIAnimation.Play("Home@IconsZoomOut");
        }

        private void AnimIconsZoomOutComplete()
        {
        }

        public void OnClickCamera()
        {
            // Ignores the camera button while an info panel is open.
            if (InfoUIController.Instance.IsInfoActive)
            {
                return;
            }
            GameManager.Instance.OnSwitchEvent(GameEvent.CAMERA_APP, SwitchAnimType.NONE);
        }
    }
}
