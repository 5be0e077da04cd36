/*
 * Drives the message app's canvas. Awake caches the Animation, zeroes the content scale and parks
 * the detail panel off to the right. Start hides the templates and stores the detail template's
 * text component, font size and a width budget in static fields, which OnInstDetailNode relies on.
 * OnInstListNode clones one list node per entry of MessageAppSceneController.MessageList, one per
 * frame, inserting a cloned ad node before entries 6, 12 and so on. It then zooms the home screen
 * out, scales this app in and shows the close button. Clicking a node starts OnInstDetailNode,
 * which builds chat bubbles from the talk list; these are deleted when the slide-out animation
 * event fires.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Solleren;
 
/// <summary>
/// メッセージアプリ.
/// </summary>
public class MessageAppCanvasController : BaseCanvasControllerBehaviour<MessageAppCanvasController>
{
    /// <summary>
    /// Static and set in InitAwake; every method that plays a clip uses it.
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
    private Transform ListBaseNodeTF = null;
 
    [Header("Detail")]
    [SerializeField]
    private Text DetailHeaderText = null;
 
    [SerializeField]
    private ScrollRect DetailScrollRect = null;
 
    [SerializeField]
    private RectTransform DetailParentRT = null;
 
    [SerializeField]
    private RectTransform DetailBaseNodeRT = null;
 
    /// <summary>
    /// Bubble colour for own messages, whose text is set to white; LeftDetailNodeColor and
    /// LeftDetailTextColor style the other messages.
    /// </summary>
    [SerializeField]
    private Color RightDetailNodeColor;
 
    [SerializeField]
    private Color LeftDetailNodeColor;
 
    [SerializeField]
    private Color LeftDetailTextColor;
 
    [Header("Ad")]
    [SerializeField]
    private Transform NendAdListBaseNodeTF = null;
 
    /// <summary>
    /// ディテールのノードテキストの参照.
    /// </summary>
    private static Text m_DetailNodeText = null;
 
    /// <summary>
    /// ディテールのフォントサイズ.
    /// </summary>
    private static float m_DetailFontSize;
 
    /// <summary>
    /// コンテントの横幅.
    /// </summary>
    private static float m_ContentWidth;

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
 
        // 非表示の位置に移動
        Instance.DetailParentRT.anchorMin = Vector2.right;
        // Anchors (1,0)–(2,1) move the detail panel one parent width to the right, outside the
        // visible area.
        Instance.DetailParentRT.anchorMax = Vector2.right + Vector2.one;
    }
 
    private void InitStart()
    {
        // The list template is only cloned and never shown itself.
        ListBaseNodeTF.gameObject.SetActive(false);
 
        // リストノード
        m_DetailNodeText = DetailBaseNodeRT.GetChild(0).GetChild(0).GetComponent<Text>();
        // The template's font size is reused for width limits, padding and bubble height.
        m_DetailFontSize = m_DetailNodeText.fontSize;
 
        // 非表示
        DetailBaseNodeRT.name = "BaseNode";
        // Hidden template; OnInstDetailNode restyles it for each message and clones it, activating
        // only the clone.
        DetailBaseNodeRT.gameObject.SetActive(false);
 
        // テキスト横幅の最大値を算出.
        m_ContentWidth = (1242f + Instance.ContentRT.sizeDelta.x) - (m_DetailFontSize * 4);
 
        // Nendバナー.
        NendAdListBaseNodeTF.gameObject.SetActive(false);
    }
 
    /// <summary>
    /// リストノードを生成して、リストに配置する.
    /// </summary>
    public IEnumerator OnInstListNode()
    {
        // The ad check runs before the message at the same index is added, so an ad lands above
        // that message.
        for (int i = 0; i < MessageAppSceneController.MessageList.Length; ++i)
        {
            // 7つごとにNendアド.
            if (i != 0 && i % 6 == 0)
            {
                // Because the check is i % 6 == 0 with i > 0, ads go before indexes 6, 12, 18 and
                // so on; a list of six or fewer messages gets none.
                GameObject nendAd = Instantiate(NendAdListBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
                nendAd.SetActive(true);
                nendAd.transform.SetParent(ListNodeParentRT.transform, false);
            }
 
            // Declared inside the loop so each click handler captures its own message.
            MessageAppListClass message = MessageAppSceneController.MessageList[i];
 
            GameObject node = Instantiate(ListBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
            node.transform.GetChild(0).GetComponent<Text>().text = message.PersonName;
 
            // Clears runtime listeners so the clone carries only the handler added next.
            node.GetComponent<Button>().onClick.RemoveAllListeners();
            node.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Presses are ignored while an info display is active.
                if (InfoUIController.Instance.IsInfoActive)
                {
                    return;
                }
 
                // CLICK info is raised first. Then the header is set and the detail coroutine is
                // started on GameManager's MonoBehaviour, which ties its lifetime to that object.
                // The slide-in plays without waiting for the nodes.
                if (message.InfoEvent.ActionType == InfoActiveType.CLICK)
                {
                    InfoUIController.Instance.OnAddInfo(message.InfoEvent);
                }
 
                // タイトルを設定
                DetailHeaderText.text = message.PersonName;
 
                // 詳細を生成
                GameManager.Instance.StartCoroutine(Instance.OnInstDetailNode(message.TalkList));
 
                // 詳細画面を表示
                Instance.AnimDetailSlideIn();
            });
 
            node.GetComponent<NodeUIController>().InfoEvent = message.InfoEvent;
 
            node.transform.SetParent(ListNodeParentRT.transform, false);
            node.SetActive(true);
 
            // One node per frame spreads the instantiation over several frames.
            yield return UtilityManager.OneFrame;
        }
 
        // ホーム画面を非表示
        HomeCanvasController.Instance.OnPlayAnimZoomOut();
 
        yield return UtilityManager.OneFrame;
 
        Instance.OnAnimScaleIn();
 
        yield return UtilityManager.OneFrame;
 
        // スクロール位置を初期化
        Instance.ListScrollRect.StopMovement();
        // Resets the list scroll after the scale-in has started, so the list opens at its zero
        // position.
        Instance.ListScrollRect.content.anchoredPosition = Vector2.zero;
 
        // 閉じるボタン表示
        CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
    }

    /// <summary>
    /// 詳細リストノードを生成して、リストに配置する.
    /// </summary>
    public IEnumerator OnInstDetailNode(MessageAppTalkClass[] talkList)
    {
        // Each bubble is made by restyling the shared template and then cloning it, so whatever is
        // set on the template carries into that clone.
        for (int i = 0; i < talkList.Length; ++i)
        {
            MessageAppTalkClass message = talkList[i];
 
            // サイズ設定
            m_DetailNodeText.text = UtilityManager.Instance.FormatStringsToLimitWidth(message.Message, m_DetailFontSize, (m_ContentWidth - (m_DetailFontSize * 4)));
            if (message.IsOwn)
            {
                // 色・位置設定
                Instance.DetailBaseNodeRT.GetChild(0).GetComponent<Image>().color = RightDetailNodeColor;
                // Own messages get an x scale of -1 on the bubble and on its text; the two flips
                // cancel for the text, so it reads normally while the bubble is mirrored.
                Instance.DetailBaseNodeRT.GetChild(0).GetChild(0).localScale = Vector3.one - (Vector3.right * 2);
                m_DetailNodeText.color = Color.white;
                Instance.DetailBaseNodeRT.localScale = Vector3.one - (Vector3.right * 2);
            }
            else
            {
                // 色・位置設定
                Instance.DetailBaseNodeRT.GetChild(0).GetComponent<Image>().color = LeftDetailNodeColor;
                // Other messages reset both scales to one, because the template keeps whatever the
                // previous message set.
                Instance.DetailBaseNodeRT.GetChild(0).GetChild(0).localScale = Vector3.one;
                m_DetailNodeText.color = Instance.LeftDetailTextColor;
                Instance.DetailBaseNodeRT.localScale = Vector3.one;
            }
 
            // Cloned only after the styling above, so the clone takes this message's text, colours
            // and scales.
            GameObject node = Instantiate(Instance.DetailBaseNodeRT.gameObject, Vector3.zero, Quaternion.identity);
            node.transform.SetParent(DetailScrollRect.content.transform, false);
 
            node.GetComponent<NodeUIController>().InfoEvent = message.InfoEvent;
 
            RectTransform nodeRT = node.GetComponent<RectTransform>();
            RectTransform nodeFontRT = node.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();
 
            node.SetActive(true);
 
            // The text height is read only after one frame with the clone active. The node then
            // keeps the template width and gets that height plus one font size, e.g. 120 + 40 =
            // 160.
            yield return UtilityManager.OneFrame;
 
            // サイズ設定
            nodeRT.sizeDelta = new Vector2(Instance.DetailBaseNodeRT.sizeDelta.x, nodeFontRT.sizeDelta.y + (m_DetailFontSize));
        }
 
        // One frame after the last bubble, the detail scroll is reset; with an empty talkList only
        // this reset happens.
        yield return UtilityManager.OneFrame;
 
        // スクロール位置を初期化
        Instance.DetailScrollRect.StopMovement();
        Instance.DetailScrollRect.content.anchoredPosition = Vector2.zero;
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
 
        Instance.AnimDetailSlideOut();
    }
 
    public void OnAnimScaleIn()
    {
        // アニメーション再生
        UIAnimation.Play("MessageApp@ScaleIn");
    }
 
    public void OnAnimScaleOut()
    {
        // アニメーション再生
        UIAnimation.Play("MessageApp@ScaleOut");
    }
 
    private void AnimDetailSlideIn()
    {
        // アニメーション再生
        UIAnimation.Play("MessageApp@DetailSlideIn");
    }
 
    private void AnimDetailSlideOut()
    {
        // アニメーション再生
        UIAnimation.Play("MessageApp@DetailSlideOut");
    }
 
    // アニメーションイベント
    private void AnimScaleInComplete()
    {
        // Runs at the end of the scale-in clip and raises the current game event's app info if it
        // is CLICK or SHOW.
        AppClass home = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
 
        if (home.InfoEvent.ActionType == InfoActiveType.CLICK ||
            home.InfoEvent.ActionType == InfoActiveType.SHOW)
        {
            InfoUIController.Instance.OnAddInfo(home.InfoEvent);
        }
    }
 
    // アニメーションイベント
    private void AnimScaleOutComplete()
    {
        // シーンを非アクティブ化
        MessageAppSceneController.IsSceneActive = false;
    }
 
    // アニメーションイベント
    private void AnimDetailSlideInComplete()
    {
    }
 
    // アニメーションイベント
    private void AnimDetailSlideOutComplete()
    {
        // ノードをすべて削除
        UtilityManager.Instance.OnRemoveChildNode(DetailScrollRect.content.transform);
 
        // スクロール位置を初期化
        Instance.DetailScrollRect.StopMovement();
        // Bubbles are removed and the scroll is reset only once the slide-out finishes, so the
        // next message opens into an empty, unscrolled list.
        Instance.DetailScrollRect.content.anchoredPosition = Vector2.zero;
    }
}
