/*
 * Builds and animates a calendar app of scrollable month pages. OnInstMonthList resets the footer
 * and the hidden template node, then InstMonthList clones that template once per given month, one
 * per frame, and OnSetMonthNode sizes each clone's grid from the body size computed in InitAwake
 * and fills its 42 day slots. After every month exists, the scroll rect is initialised, the home
 * screen zooms out, the scale-in clip plays, the template is destroyed and the close button slides
 * in. Day buttons share static selection state, so tapping a day restores the previous day's
 * colour, highlights the new one and shows that day's event icon and title in the footer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solleren
{
    /// <summary>
    /// カレンダーのUI制御を行うクラス
    /// </summary>
    public class CalendarAppCanvasController : BaseCanvasControllerBehaviour<CalendarAppCanvasController>
    {
        #region HideInspector

        /// <summary>
        /// Static handle to this object's Animation, set in InitAwake; every clip is played through
        /// it by name.
        /// </summary>
        private static Animation UIAnimation;

        #endregion

        #region InspectorVariable

        /// <summary>
        /// Starts at zero scale in InitAwake, so the app is invisible until the scale-in clip runs.
        /// </summary>
        [SerializeField] private RectTransform ContentRT;

        [Header("Header")]
        [SerializeField] private Text MonthYearText;

        [Header("Body")]
        [SerializeField] private RectTransform BodyRT;
        /// <summary>
        /// Its GridConstraintCount is set to the number of months before any clone is made, and its
        /// OnInit runs only after the last one is added.
        /// </summary>
        [SerializeField] private CalendarAppScrollRect CalendarAppScrollRect;
        /// <summary>
        /// Parent of the cloned month pages; MonthListGrid gives each cell the full body size, so
        /// one month fills the body.
        /// </summary>
        [SerializeField] private RectTransform MonthListRT;
        [SerializeField] private GridLayoutGroup MonthListGrid;
        /// <summary>
        /// Template month page: it needs a GridLayoutGroup and at least 42 children, each with a
        /// first child holding an Image, a Button and a child Text.
        /// </summary>
        [SerializeField] private RectTransform MonthNodeRT;
        [SerializeField] private GridLayoutGroup MonthNodeGrid;

        [Header("Footer")]
        [SerializeField] private Image EventIconImage;
        [SerializeField] private Text MemoText;

        [Header("Parem")]
        [SerializeField] private Color EventButtonColor;
        [SerializeField] private Color SelectButtonColor;

        #endregion

        #region PrivateVariable

        /// <summary>コンテンツの縦サイズ</summary>
        private static float ContentHeight;

        /// <summary>コンテンツの横サイズ</summary>
        private static float ContentWidth;

        /// <summary>ボディの縦サイズ</summary>
        private static float BodyHeight;

        /// <summary>ボディの横サイズ</summary>
        private static float BodyWidth;

        /// <summary>
        /// The day button last tapped, across all month pages; null until the first tap.
        /// </summary>
        private static Button m_CurrentButton;
        private static Button m_PreButton;
        /// <summary>
        /// Whether the current selection has an event; on the next tap it moves into
        /// m_IsEventPreButton so the old button gets back the event colour or white.
        /// </summary>
        private static bool m_IsEventCurrentButton;
        private static bool m_IsEventPreButton;

        /// <summary>現在選択されているDateTime</summary>
        public static DateTime CurrentDateTime;

        #endregion

        #region UnityEventFunction

        protected override void Awake()
        {
            base.Awake();
            // Instance is used right after base.Awake, so the base call must have set it by then.
            Instance.InitAwake();
        }

        private void Start()
        {
        }

        #endregion

        #region MyMethod

        private void InitAwake()
        {
            UIAnimation = GetComponent<Animation>();

            Instance.ContentRT.localScale = Vector3.zero;
            // Canvas reference height times the content's vertical anchor span; width uses 1242
            // the same way, e.g. anchors 0.1 to 0.9 give 1242 × 0.8 = 993.6.
            ContentHeight = Config.SCREEN_CANVAS_SCALER_Y * (ContentRT.anchorMax.y - ContentRT.anchorMin.y);
            ContentWidth = 1242f * (ContentRT.anchorMax.x - ContentRT.anchorMin.x);
            // Body size is the content size scaled by the body's anchor span; OnSetMonthNode reads
            // these statics, so InitAwake must run before any month is built.
            BodyHeight = ContentHeight * (BodyRT.anchorMax.y - BodyRT.anchorMin.y);
            BodyWidth = ContentWidth * (BodyRT.anchorMax.x - BodyRT.anchorMin.x);
            MonthListGrid.cellSize = Vector2.right * BodyWidth + Vector2.up * BodyHeight;
        }

        /// <summary>
        /// Called from OnInstMonthList rather than Start; it hides the template, makes the event
        /// icon transparent and empties the memo.
        /// </summary>
        private void InitStart()
        {
            Instance.MonthNodeRT.gameObject.name = "BaseNode";
            Instance.MonthNodeRT.gameObject.SetActive(false);

            Instance.EventIconImage.color = Color.clear;
            Instance.SetMemo(string.Empty);
        }

        private void SetMemo(string text)
        {
            MemoText.text = text;
        }

        private IEnumerator InstMonthList(DateTime[] dateTimeList)
        {
            // The constraint count equals the month count; with an empty array no page is made,
            // but OnInit is still called.
            CalendarAppScrollRect.GridConstraintCount = dateTimeList.Length;
            for (var i = 0; i < dateTimeList.Length; i++)
            {
                var dateTime = dateTimeList[i];
                // Cloned with no parent; OnSetMonthNode activates it and places it under
                // MonthListRT.
                var monthNode = Instantiate(Instance.MonthNodeRT.gameObject, Vector3.zero, Quaternion.identity);
                Instance.OnSetMonthNode(monthNode, dateTime);
                yield return UtilityManager.OneFrame;
            }

            CalendarAppScrollRect.OnInit();
        }

        public IEnumerator OnInstMonthList(DateTime[] dateTimeList)
        {
            Instance.InitStart();
            // Waits until every month page has been built, one per frame, before the zoom and
            // scale-in start.
            yield return Instance.InstMonthList(dateTimeList);
            HomeCanvasController.Instance.OnPlayAnimZoomOut();
            yield return UtilityManager.OneFrame;
            Instance.OnAnimScaleIn();
            // The template is destroyed only after the last Instantiate has copied it.
            Destroy(Instance.MonthNodeRT.gameObject);
            CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
        }

        public void OnAddYearMonthText(int addMonth)
        {
            var date = CurrentDateTime.AddMonths(addMonth);
            // Moves by addMonth (negative goes back) and snaps to day 1; AddMonths clamps the day,
            // e.g. 2020-01-31 plus 1 gives 2020-02-29, stored as 2020-02-01 and shown as
            // "2020年02".
            CurrentDateTime = new DateTime(date.Year, date.Month, 1);
            MonthYearText.text = CurrentDateTime.ToString("yyyy年MM");
        }

        public void OnSetMonthNode(GameObject monthNode, DateTime dateTime)
        {
            // A month whose first day is Friday (5) or Saturday (6) gets 6 rows, others 5; e.g. a
            // 31-day month starting Friday needs 5 blanks plus 31 days, which is 36 cells, more
            // than 35.
            var rowCount = (int)dateTime.DayOfWeek >= 5 ? 6f : 5f;

            var grid = monthNode.GetComponent<GridLayoutGroup>();
            // Cell width is (BodyWidth − horizontal padding − 7 × spacing.x) / 7, e.g. (1000 − 20
            // − 70) / 7 = 130; height divides the body the same way by rowCount.
            grid.cellSize = Vector2.right * ((BodyWidth - grid.padding.horizontal - grid.spacing.x * 7f) / 7f) +
                            Vector2.up * ((BodyHeight - grid.padding.vertical - grid.spacing.y * rowCount) / rowCount);
            // The last day of the month, provided dateTime is the 1st; the row count and first
            // blank slot also assume that.
            var endDayDateTime = dateTime.AddMonths(1).AddDays(-1);
            var day = 1;
            // Visits all 42 slots (6 weeks × 7 days), so the template must have at least 42
            // children.
            for (var i = 0; i < 42; i++)
            {
                var item = monthNode.transform.GetChild(i).gameObject;
                var dayText = item.transform.GetChild(0).GetChild(0).GetComponent<Text>();
                var backGround = item.transform.GetChild(0).GetComponent<Image>();
                var dayButton = item.transform.GetChild(0).GetComponent<Button>();
                // Slots before the weekday of day 1 (Sunday = 0) and after the last day are blank
                // and disabled; e.g. a month starting Wednesday leaves slots 0–2 blank and puts
                // day 1 in slot 3.
                if (i < (int)dateTime.DayOfWeek || endDayDateTime.Day < day)
                {
                    dayText.text = string.Empty;
                    backGround.color = Color.clear;
                    dayButton.interactable = false;
                }
                else
                {
                    // Event key in yyyymmdd form, e.g. 2020-02-14 gives 20200214; it must match
                    // the keys of CalenderEventList.
                    var dayKey = dateTime.Year * 10000 + dateTime.Month * 100 + day;

                    var isEvent = CalendarAppSceneController.CalenderEventList.ContainsKey(dayKey);
                    CalendarEventClass calEvent = null;
                    if (isEvent)
                    {
                        calEvent = CalendarAppSceneController.CalenderEventList[dayKey];
                    }

                    dayText.text = day.ToString();
                    backGround.color = isEvent ? EventButtonColor : Color.white;
                    dayButton.interactable = true;
                    // Clears runtime listeners so building the same node again leaves exactly one
                    // handler.
                    dayButton.onClick.RemoveAllListeners();
                    // The closure captures dayButton, isEvent and calEvent declared inside this
                    // iteration, so each day keeps its own values.
                    dayButton.onClick.AddListener(() =>
                    {
                        // Taps are ignored while an info panel is showing, leaving the selection
                        // unchanged.
                        if (InfoUIController.Instance.IsInfoActive)
                        {
                            return;
                        }

                        // The previous button is recoloured from the flag saved at its tap;
                        // tapping the same day twice restores and then rehighlights it.
                        m_IsEventPreButton = m_IsEventCurrentButton;
                        if (m_CurrentButton != null)
                        {
                            m_CurrentButton.GetComponent<Image>().color = m_IsEventPreButton ? EventButtonColor : Color.white;
                        }
                        m_CurrentButton = dayButton;
                        m_CurrentButton.GetComponent<Image>().color = SelectButtonColor;

                        if (isEvent)
                        {
                            // Loads the icon sprite named by the event from the calendar sprite
                            // set, using the cache.
                            var eventIcon =
                                LoadManager.Instance.OnGetSprite(spriteType: SpriteType.CALENDER, fileName: calEvent.EventIcon, isUseCache: true);
                            Instance.EventIconImage.sprite = eventIcon;
                            Instance.EventIconImage.color = Color.white;
                            SetMemo(calEvent.EventTitle);

                            // アイコンをにタップするイベントの場合
                            if (calEvent.InfoEvent.ActionType == InfoActiveType.CLICK)
                            {
                                // Only CLICK-type info events are raised by a tap.
                                InfoUIController.Instance.OnAddInfo(calEvent.InfoEvent);
                            }
                        }
                        else
                        {
                            // A day without an event hides the icon through a clear colour and
                            // empties the memo.
                            Instance.EventIconImage.color = Color.clear;
                            SetMemo(string.Empty);
                        }

                        m_IsEventCurrentButton = isEvent;
                    });
                    day++;
                }
            }

            // The clone copies the template's inactive state, so it is activated here, then
            // parented with worldPositionStays false to keep its local layout.
            monthNode.SetActive(true);
            monthNode.transform.SetParent(Instance.MonthListRT.transform, false);
        }

        /// <summary>
        /// アプリを表示するアニメーションを行うメソッド
        /// </summary>
        public void OnAnimScaleIn()
        {
            // The Animation component must hold a clip with exactly this name.
            UIAnimation.Play("CalendarApp@ScaleIn");
        }

        /// <summary>
        /// アニメーションが完了した時に呼ばれるメソッド
        /// </summary>
        private void AnimScaleInComplete()
        {
            // Looks up the home data for the current game event and raises its info when the type
            // is CLICK or SHOW.
            var appData = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
            if (appData.InfoEvent.ActionType == InfoActiveType.CLICK || appData.InfoEvent.ActionType == InfoActiveType.SHOW)
            {
                InfoUIController.Instance.OnAddInfo(appData.InfoEvent);
            }
        }

        /// <summary>
        /// アプリを非表示するアニメーションを行うメソッド
        /// </summary>
        public void OnAnimScaleOut()
        {
            UIAnimation.Play("CalendarApp@ScaleOut");
        }

        /// <summary>
        /// アニメーションが完了した時に呼ばれるメソッド
        /// </summary>
        private void AnimScaleOutComplete()
        {
            // Marks the calendar scene inactive once scale-out finishes.
            CalendarAppSceneController.IsSceneActive = false;
        }

        #endregion
    }
}
