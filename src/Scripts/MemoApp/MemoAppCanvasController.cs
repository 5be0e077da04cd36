/*
 * Drives the memo app's canvas. Awake caches the Animation, shrinks the content to zero scale,
 * parks the detail panel off to the right, and resizes the list template and the date element to
 * the page width. OnInstListNode clones the hidden list template once per entry of
 * MemoAppSceneController.MemoList, one per frame, then zooms the home screen out, scales this app
 * in and shows the shared close button. Clicking a node fills the detail texts, records the memo
 * as ActiveMemo and plays the slide-in. Animation-event methods finish each clip, either raising
 * info events or marking the scene inactive.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
 
namespace Solleren
{
    /// <summary>
    /// メモアプリ.
    /// </summary>
    public class MemoAppCanvasController : BaseCanvasControllerBehaviour<MemoAppCanvasController>
    {
        /// <summary>
        /// Static, so every Play call below goes through the Animation cached by the last
        /// InitAwake.
        /// </summary>
        private static Animation UIAnimation = null;
 
        [SerializeField]
        private RectTransform ContentRT = null;
 
        [Header("List")]
        [SerializeField]
        private ScrollRect ListScrollRect = null;
 
        [SerializeField]
        private RectTransform ListNodeParentRT = null;
 
        [SerializeField]
        private RectTransform ListBaseNodeRT = null;
 
        [Header("Detail")]
        [SerializeField]
        private ScrollRect DetailScrollRect = null;
 
        [SerializeField]
        private RectTransform DetailParentRT = null;
 
        [SerializeField]
        private RectTransform DetailViewportRT = null;
 
        [SerializeField]
        private Text DetailTitleText = null;
 
        [SerializeField]
        private RectTransform DetailDateRT = null;
 
        [SerializeField]
        private LayoutElement DetailDateLE = null;
 
        [SerializeField]
        private Text DetailDateText = null;
 
        [SerializeField]
        private Text DetailMemoText = null;
 
        /// <summary>
        /// 基準の横幅.
        /// </summary>
        private static float BodyWidth = 0.0f;
 
        /// <summary>
        /// ビューポートの横幅.
        /// </summary>
        private static float DetailViewportWidth = 0.0f;
 
        protected override void Awake()
        {
            base.Awake();
 
            Instance.InitAwake();
        }
 
        private void Start()
        {
            Instance.InitStart();
        }
 
        private void InitAwake()
        {
            UIAnimation = GetComponent<Animation>();
 
            // スケールゼロ
            Instance.ContentRT.localScale = Vector3.zero;
 
            // 基準の横幅を設定
            BodyWidth = (1242f * (Instance.ContentRT.anchorMax.x - Instance.ContentRT.anchorMin.x));
            // BodyWidth is 1242 times the content's horizontal anchor span, and the viewport width
            // is that times the viewport's span; e.g. content anchors 0.1–0.9 give 993.6, and
            // viewport anchors 0–0.9 then give 894.24.
            DetailViewportWidth = BodyWidth * (Instance.DetailViewportRT.anchorMax.x - Instance.DetailViewportRT.anchorMin.x);
 
            // 非表示の位置に移動
            Instance.DetailParentRT.anchorMin = Vector2.right;
            // Anchors (1,0)–(2,1) put the detail panel exactly one parent width to the right,
            // outside the visible area.
            Instance.DetailParentRT.anchorMax = Vector2.right + Vector2.one;
 
            // ライストのベースノードのサイズをページの横幅に適応させる
            float nodeRatio = (ListBaseNodeRT.sizeDelta.y / ListBaseNodeRT.sizeDelta.x);
            float nodeWidth = (1242f * (ContentRT.anchorMax.x - ContentRT.anchorMin.x));
            // Sets the template width while keeping its height-to-width ratio: a 600×150 template
            // (ratio 0.25) with nodeWidth 993.6 becomes 993.6×248.4.
            ListBaseNodeRT.sizeDelta = (Vector2.right * nodeWidth) + (Vector2.up * nodeWidth * nodeRatio);
 
            // 非表示
            ListBaseNodeRT.name = "BaseNode";
            // The template stays inactive and is only cloned; each clone is activated after it is
            // parented.
            ListBaseNodeRT.gameObject.SetActive(false);
 
            // 非表示の位置に移動
            Instance.DetailParentRT.anchorMin = Vector2.right;
            Instance.DetailParentRT.anchorMax = Vector2.right + Vector2.one;
 
            // 日付ノードのサイズをページの横幅に適応させる
            float nodeDateRatio = (DetailDateLE.minHeight / DetailDateLE.minWidth);
            // The ratio was taken from the old min sizes, so minWidth may only change after that;
            // the date element then spans the viewport width with its proportions kept.
            DetailDateLE.minWidth = DetailViewportWidth;
            DetailDateLE.minHeight = (DetailViewportWidth * nodeDateRatio);
        }
 
        private void InitStart()
        {
        }
 
        /// <summary>
        /// リストノードを生成して、リストに配置する.
        /// </summary>
        private IEnumerator InstListNode()
        {
            // An empty MemoList adds no nodes, but the rest of OnInstListNode still runs.
            for (int i = 0; i < MemoAppSceneController.MemoList.Length; ++i)
            {
                // Declared inside the loop so each click handler below captures its own memo.
                MemoAppListClass memo = MemoAppSceneController.MemoList[i];
 
                // Child 0 of the clone receives the title and child 1 the date, so the template's
                // child order matters.
                GameObject node = Instantiate(Instance.ListBaseNodeRT.gameObject, Vector3.zero, Quaternion.identity);
                node.transform.GetChild(0).GetComponent<Text>().text = memo.Title;
                node.transform.GetChild(1).GetComponent<Text>().text = memo.Date;
 
                // Clears runtime listeners so the clone carries only the handler added next.
                node.GetComponent<Button>().onClick.RemoveAllListeners();
                node.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // カレントのメモデータに変更
                    MemoAppSceneController.Instance.ActiveMemo = memo;
 
                    // 詳細を配置
                    DetailTitleText.text = memo.Title;
                    DetailDateText.text = memo.Date;
                    DetailMemoText.text = memo.Memo;
 
                    // スクロール位置を初期化
                    DetailScrollRect.StopMovement();
                    // Each opened memo starts from the zero scroll position.
                    DetailScrollRect.content.anchoredPosition = Vector2.zero;
 
                    // 詳細を表示
                    Instance.AnimDetailSlideInStart();
 
                    // CLICK info events fire as soon as the node is pressed; SHOW events wait for
                    // AnimDetailSlideInComplete.
                    if (memo.InfoEvent.ActionType == InfoActiveType.CLICK)
                    {
                        InfoUIController.Instance.OnAddInfo(memo.InfoEvent);
                    }
                });
 
                node.GetComponent<NodeUIController>().InfoEvent = memo.InfoEvent;
 
                node.transform.SetParent(ListNodeParentRT.transform, false);
                node.SetActive(true);
 
                // One node per frame spreads the instantiation cost over several frames.
                yield return UtilityManager.OneFrame;
            }
        }
 
        /// <summary>
        /// リストノードを生成して、リストに配置する.
        /// </summary>
        public IEnumerator OnInstListNode()
        {
            // The list is fully built before the home screen zooms out and this app scales in,
            // each step a frame apart.
            yield return Instance.InstListNode();
 
            // ホーム画面を非表示
            HomeCanvasController.Instance.OnPlayAnimZoomOut();
 
            yield return UtilityManager.OneFrame;
 
            Instance.OnAnimScaleIn();
 
            yield return UtilityManager.OneFrame;
 
            // スクロール位置を初期化
            ListScrollRect.StopMovement();
            // Resets the list scroll after the scale-in has started, so the list opens at its zero
            // position.
            ListScrollRect.content.anchoredPosition = Vector2.zero;
 
            // 閉じるボタン表示
            CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
        }
 
        /// <summary>
        /// 一覧に戻る.
        /// </summary>
        public void OnClickMoveList()
        {
            // Returning to the list is blocked while an info display is active.
            if(InfoUIController.Instance.IsInfoActive)
            {
                return;
            }
 
            Instance.AnimDetailSlideOutStart();
        }
 
        public void OnAnimScaleIn()
        {
            // アニメーション再生
            UIAnimation.Play("MemoApp@ScaleIn");
        }
 
        // アニメーションイベント
        private void AnimScaleInComplete()
        {
            // Runs at the end of the scale-in clip and looks up the app entry for the current game
            // event.
            AppClass app = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
 
            // Raises both CLICK and SHOW here, whereas memo nodes raise only CLICK on press.
            if (app.InfoEvent.ActionType == InfoActiveType.CLICK ||
                app.InfoEvent.ActionType == InfoActiveType.SHOW)
            {
                InfoUIController.Instance.OnAddInfo(app.InfoEvent);
            }
        }
 
        public void OnAnimScaleOut()
        {
            // アニメーション再生
            UIAnimation.Play("MemoApp@ScaleOut");
        }
 
        // アニメーションイベント
        private void AnimScaleOutComplete()
        {
            // シーンを非アクティブ化
            MemoAppSceneController.IsSceneActive = false;
        }
 
        private void AnimDetailSlideInStart()
        {
            // アニメーション再生
            UIAnimation.Play("MemoApp@DetailSlideIn");
        }
 
        // アニメーションイベント
        private void AnimDetailSlideInComplete()
        {
            // Reads ActiveMemo, which the list-node click set before starting this slide-in.
            InfoEventClass infoEvent = MemoAppSceneController.Instance.ActiveMemo.InfoEvent;
 
            // インフォ設定
            if (infoEvent.ActionType == InfoActiveType.SHOW)
            {
                // アニメーションがついているので、間をおく
                UtilityManager.Instance.OnInvoke(() =>
                {
                    // SHOW events are added only after OnInvoke's 1.000f delay.
                    InfoUIController.Instance.OnAddInfo(infoEvent);
 
                }, 1.000f);
            }
        }
 
        private void AnimDetailSlideOutStart()
        {
            // アニメーション再生
            UIAnimation.Play("MemoApp@DetailSlideOut");
        }
 
        // アニメーションイベント
        private void AnimDetailSlideOutComplete()
        {
        }
    }
}
