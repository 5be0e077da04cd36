/*
 * Lists diary entries and shows a detail panel for the tapped one. OnInstListNode clones a hidden
 * template once per entry in DiaryAppSceneController.DiaryList, one per frame, filling five text
 * children and wiring the tap. It then zooms the home screen out, plays scale-in, resets the list
 * scroll and slides in the close button. A tap is ignored while an info panel is active; otherwise
 * it may raise a CLICK info event, fills the detail texts and slides the detail panel in.
 * OnClickBackList slides it back out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solleren
{
    /// <summary>
    /// 日記のUI制御を行うクラス
    /// </summary>
    public class DiaryAppCanvasController : BaseCanvasControllerBehaviour<DiaryAppCanvasController>
    {
        #region HideInspector

        /// <summary>
        /// Handle to this object's Animation; every clip, including the detail slides, is played
        /// through it by name.
        /// </summary>
        private static Animation UIAnimation;

        #endregion

        #region InspectorVariable

        [SerializeField] private RectTransform ContentRT;

        [Header("List")]
        [SerializeField] private ScrollRect ListScrollRect;
        /// <summary>
        /// Template list node: it needs a Button, a NodeUIController and Text on children 0–4.
        /// </summary>
        [SerializeField] private Transform ListBaseNodeTF;

        [Header("Detail")]
        [SerializeField] private RectTransform DetailParentRT;
        [SerializeField] private ScrollRect DetailScrollRect;
        [SerializeField] private Text DetailYearMonthText;
        [SerializeField] private Text DetailDayText;
        [SerializeField] private Text DayOfWeekHourMinuteText;
        [SerializeField] private Text TitleText;
        [SerializeField] private Text DescriptionText;

        #endregion

        #region UnityEventFunction

        protected override void Awake()
        {
            base.Awake();
            Instance.InitAwake();
        }

        private void Start()
        {
            Instance.InitStart();
        }

        #endregion

        #region MyMethod

        private void InitAwake()
        {
            UIAnimation = GetComponent<Animation>();

            Instance.ContentRT.localScale = Vector3.zero;
            // Anchors (1,0) to (2,1) give a full-size rect placed one parent width to the right,
            // outside the parent's rect until the slide-in clip runs.
            Instance.DetailParentRT.anchorMin = Vector2.right;
            Instance.DetailParentRT.anchorMax = Vector2.right + Vector2.one;
        }

        private void InitStart()
        {
            // The template stays hidden but, unlike in the calendar, it is not destroyed after
            // cloning.
            Instance.ListBaseNodeTF.gameObject.name = "BaseNode";
            Instance.ListBaseNodeTF.gameObject.SetActive(false);
        }

        private IEnumerator InstListNode()
        {
            for (var i = 0; i < DiaryAppSceneController.DiaryList.Length; i++)
            {
                var diary = DiaryAppSceneController.DiaryList[i];
                var node = Instantiate(Instance.ListBaseNodeTF.gameObject,
                    Vector3.zero, Quaternion.identity);

                // The DateTime constructor throws if the entry's fields form no valid date, e.g.
                // month 13.
                var dateTime = new DateTime(diary.Year, diary.Month, diary.Day, diary.Hour, diary.Minute, 0);

                // Textを当てはめる
                node.transform.GetChild(0).GetComponent<Text>().text = diary.Day.ToString();
                node.transform.GetChild(1).GetComponent<Text>().text = Utility.ToWeekSimpleString(dateTime.DayOfWeek) + ".";
                // 24-hour time, e.g. 09:05; child 4 gets the year and month such as 2020/02.
                node.transform.GetChild(2).GetComponent<Text>().text = dateTime.ToString("HH:mm");
                node.transform.GetChild(3).GetComponent<Text>().text = diary.Title;
                node.transform.GetChild(4).GetComponent<Text>().text = dateTime.ToString("yyyy/MM");

                // Buttonに機能を追加する
                var button = node.GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                // diary is declared inside the loop, so each button's handler opens its own entry.
                button.onClick.AddListener(() =>
                {
                    if (InfoUIController.Instance.IsInfoActive)
                    {
                        return;
                    }

                    // Only CLICK-type info events are raised by a tap; the detail opens in either
                    // case.
                    if (diary.InfoEvent.ActionType == InfoActiveType.CLICK)
                    {
                        InfoUIController.Instance.OnAddInfo(diary.InfoEvent);
                    }

                    // Hosted on GameManager, so it does not depend on this object's active state.
                    GameManager.Instance.StartCoroutine(SetDetailData(diary));
                });

                // 再生される情報を設定しておく
                node.GetComponent<NodeUIController>().InfoEvent = diary.InfoEvent;

                node.SetActive(true);
                // Parented with worldPositionStays false so the node keeps its layout inside the
                // list content.
                node.transform.SetParent(Instance.ListScrollRect.content.transform, false);
                yield return UtilityManager.OneFrame;
            }
        }

        /// <summary>
        /// Fills the detail texts, waits a frame, stops any scroll inertia and returns the content
        /// to the top, then waits one more frame before the slide-in.
        /// </summary>
        private IEnumerator SetDetailData(DiaryClass diary)
        {
            var dateTime = new DateTime(diary.Year, diary.Month, diary.Day, diary.Hour, diary.Minute, 0);

            DetailYearMonthText.text = dateTime.ToString("yyyy/MM");
            DetailDayText.text = diary.Day.ToString();
            DayOfWeekHourMinuteText.text = Utility.ToWeekString(dateTime.DayOfWeek) + " ";
            TitleText.text = diary.Title;
            DescriptionText.text = diary.Description;

            yield return UtilityManager.OneFrame;
            Instance.DetailScrollRect.StopMovement();
            Instance.DetailScrollRect.content.anchoredPosition = Vector2.zero;
            yield return UtilityManager.OneFrame;
            Instance.AnimDetailSlideIn();
        }

        /// <summary>
        /// The list is built completely, one node per frame, before the zoom and scale-in start.
        /// </summary>
        public IEnumerator OnInstListNode()
        {
            yield return InstListNode();

            HomeCanvasController.Instance.OnPlayAnimZoomOut();
            yield return UtilityManager.OneFrame;
            Instance.OnAnimScaleIn();
            yield return UtilityManager.OneFrame;
            // The list scroll is reset one frame after scale-in begins, putting the first entries
            // in view.
            Instance.ListScrollRect.StopMovement();
            Instance.ListScrollRect.content.anchoredPosition = Vector2.zero;
            CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
        }

        public void OnClickBackList()
        {
            // Back is ignored while an info panel is showing.
            if (InfoUIController.Instance.IsInfoActive)
            {
                return;
            }

            Instance.AnimDetailSlideOut();
        }

        /// <summary>
        /// アプリを表示するアニメーションを行うメソッド
        /// </summary>
        public void OnAnimScaleIn()
        {
            UIAnimation.Play("DiaryApp@ScaleIn");
        }

        /// <summary>
        /// アプリを非表示するアニメーションを行うメソッド
        /// </summary>
        public void OnAnimScaleOut()
        {
            UIAnimation.Play("DiaryApp@ScaleOut");
        }

        private void AnimDetailSlideIn()
        {
            UIAnimation.Play("DiaryApp@DetailSlideIn");
        }

        private void AnimDetailSlideOut()
        {
            UIAnimation.Play("DiaryApp@DetailSlideOut");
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
        /// アニメーションが完了した時に呼ばれるメソッド
        /// </summary>
        private void AnimScaleOutComplete()
        {
            // Marks the diary scene inactive once scale-out finishes.
            DiaryAppSceneController.IsSceneActive = false;
        }

        private void AnimDetailSlideInComplete()
        {
        }

        private void AnimDetailSlideOutComplete()
        {
        }
        #endregion
    }
}
