/*
 * Shows a call log with two tabs, sent and received, plus a detail panel for a tapped entry. Rows
 * are cloned from a template or reused from earlier builds. Each rebuild first hides every
 * existing row, so switching to a shorter list leaves the extra rows hidden. The selected tab is
 * kept in the static IsSendList. OnClickTag recolours the tabs and restarts the rebuild, stopping
 * any rebuild still running. OnInstListNode builds the list, then plays the home zoom-out and this
 * screen's scale-in. Detail slides play on the shared Animation, and clip events raise app info or
 * mark the scene inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using Solleren;
using System.Collections;

public class TellAppCanvasController : BaseCanvasControllerBehaviour<TellAppCanvasController>
{
    private static Animation UIAnimation; //Awake時に獲得

    [SerializeField] private RectTransform ContentRT;

    [Header("List")]
    [SerializeField] private ScrollRect ListScrollRect;
    [SerializeField] private Transform ListBaseNodeTF;
    [SerializeField] private Button SendTabButton;
    [SerializeField] private Button RecieveTabButton;
    [SerializeField] private Color SelectButtonColor;

    [Header("Detail")]
    [SerializeField] private ScrollRect DetailScrollRect;
    [SerializeField] private RectTransform DetailParentRT;
    [SerializeField] private Text NameText;
    [SerializeField] private Text PhoneNumberText;
    [SerializeField] private Text MemoText;
    [SerializeField] private Image ThumbanilImage;

    #region 標準メソッド
    protected override void Awake()
    {
        base.Awake();

        Instance.InitAwake();
    }

    void Start ()
    {
        InitStart();
    }
    #endregion

    private void InitAwake()
    {
        UIAnimation = GetComponent<Animation>();

        // Content starts at zero scale until the scale-in clip. The detail panel's anchors span x
        // from 1 to 2, which places it one full parent width off to the right.
        Instance.ContentRT.localScale = Vector3.zero;
        Instance.DetailParentRT.anchorMin = Vector2.right;
        Instance.DetailParentRT.anchorMax = Vector2.right + Vector2.one;
    }

    private void InitStart()
    {
        Instance.DetailParentRT.gameObject.SetActive(false);
    }

    /// <summary>
    /// The tab state and the running rebuild are static, so they are shared by every instance and
    /// kept across rebuilds; the sent tab is the default.
    /// </summary>
    private static bool IsSendList = true;
    private static Coroutine InstListNodeCoroutine;
    IEnumerator InstListNode()
    {
        //削除
        foreach (Transform child in ListScrollRect.content)
        {
            // Rows are hidden rather than destroyed, so the loop below can reuse them by index.
            child.gameObject.SetActive(false);
        }
            
        //readyList
        var length = IsSendList ? TellAppSceneController.TellSendList.Length : TellAppSceneController.TellRecieveList.Length;
        for (int i = 0; i < length; i++)
        {
            // Only one of send and receive is filled per row, and the other stays null; every use
            // below checks IsSendList before reading them.
            var send = IsSendList ? TellAppSceneController.TellSendList[i] : null;
            var receive = IsSendList ? null : TellAppSceneController.TellRecieveList[i];
            //無名関数でも参照できるようにする
            var infoEvent = IsSendList ? send.InfoEvent : receive.InfoEvent;

            //ノードの生成
            var node = Instance.ListScrollRect.content.childCount > i ? Instance.ListScrollRect.content.GetChild(i).gameObject : Instantiate (Instance.ListBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);

            //名前と日付をセット
            node.transform.GetChild(0).GetComponent<Text>().text = IsSendList ? send.PersonName : receive.PersonName;
            node.transform.GetChild(1).GetComponent<Text>().text = IsSendList ? send.Date : receive.Date;

            //ボタンイベントの登録
            var button = node.GetComponent<Button>();
            // Reused rows keep their earlier listeners, so clearing them stops a tap from also
            // firing an old handler.
            button.onClick.RemoveAllListeners();
            // The handler reads IsSendList at tap time. Unless an info popup is active, it fills
            // the detail texts, scrolls the detail back to its start and slides the panel in.
            button.onClick.AddListener(delegate {
                if (InfoUIController.Instance.IsInfoActive)
                    return;
                if (infoEvent.ActionType == InfoActiveType.CLICK)
                    InfoUIController.Instance.OnAddInfo(infoEvent);

                Instance.PhoneNumberText.text = IsSendList ? send.PhoneNumber : receive.PhoneNumber;
                Instance.NameText.text = IsSendList ? send.PersonName : receive.PersonName;
                Instance.MemoText.text = IsSendList ? send.Memo : receive.Memo;
                Instance.DetailScrollRect.StopMovement();
                Instance.DetailScrollRect.content.anchoredPosition = Vector2.zero;
                Instance.AnimDetailSlideInStart();
            });

            //情報ノード設定
            node.GetComponent<NodeUIController>().InfoEvent = infoEvent;

            //ノードの配置
            node.transform.SetParent(Instance.ListScrollRect.content.transform, false);
            node.SetActive(true);
            // Yields after rows 0, 5, 10 and so on, so at most five rows are built per frame. One
            // more frame passes before the scroll is reset.
            if (i % 5 == 0)
                yield return UtilityManager.OneFrame;
            
        }
        yield return UtilityManager.OneFrame;
        Instance.ListScrollRect.StopMovement();
        Instance.ListScrollRect.content.anchoredPosition = Vector2.zero;
    }

    public IEnumerator OnInstListNode()
    {
        yield return Instance.InstListNode();
        // Home zoom-out and scale-in start only after the list is built.
        HomeCanvasController.Instance.OnPlayAnimZoomOut();
        yield return UtilityManager.OneFrame;
        Instance.OnAnimScaleIn();
        yield return UtilityManager.OneFrame;
        Instance.ListScrollRect.StopMovement();
        Instance.ListScrollRect.content.anchoredPosition = Vector2.zero;
        CommonUIController.Instance.OnUISlideIn(new CommonUIType[]{CommonUIType.APP_CLOSE_BTN});
    }

    public void OnClickMoveList()
    {
        if (InfoUIController.Instance.IsInfoActive)
            return;
        // Closing the detail is blocked while an info popup is active.
        Instance.AnimDetailSlideOutStart();
    }

    public void OnClickTag(bool isSendList)
    {
        if (InfoUIController.Instance.IsInfoActive)
            return;

        IsSendList = isSendList;
        // The selected tab gets SelectButtonColor behind white text; the other tab gets a white
        // background with SelectButtonColor text.
        Instance.SendTabButton.GetComponent<Image>().color = isSendList ? Instance.SelectButtonColor : Color.white;
        Instance.RecieveTabButton.GetComponent<Image>().color = isSendList ? Color.white : Instance.SelectButtonColor;

        Instance.SendTabButton.transform.GetChild(0).GetComponent<Text>().color = isSendList ? Color.white : Instance.SelectButtonColor;
        Instance.RecieveTabButton.transform.GetChild(0).GetComponent<Text>().color = isSendList ? Instance.SelectButtonColor : Color.white;

        Instance.ListScrollRect.StopMovement();
        Instance.ListScrollRect.content.anchoredPosition = Vector2.zero;
        // Stopping the previous rebuild keeps two coroutines from writing to the same reused rows.
        if (InstListNodeCoroutine != null)
            GameManager.Instance.StopCoroutine(InstListNodeCoroutine);
        InstListNodeCoroutine = GameManager.Instance.StartCoroutine(Instance.InstListNode());
    }

    public void OnAnimScaleIn()
    {
        UIAnimation.Play("TellApp@ScaleIn");  
    }

    #region アニメーション終了時にイベントで呼ばれる
    private void AnimScaleInComplete()
    {
        // The current app's info is raised for both CLICK and SHOW types when the scale-in clip's
        // event fires.
        var app = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
        if (app.InfoEvent.ActionType == InfoActiveType.CLICK || app.InfoEvent.ActionType == InfoActiveType.SHOW)
            InfoUIController.Instance.OnAddInfo(app.InfoEvent);
    }

    public void OnAnimScaleOut()
    {
        UIAnimation.Play("TellApp@ScaleOut");  
    }

    private void AnimScaleOutComplete()
    {
        // Runs when the scale-out clip ends and marks the call log scene inactive.
        TellAppSceneController.IsSceneActive = false;
    }

    private void AnimDetailSlideInStart()
    {
        UIAnimation.Play("TellApp@DetailSlideIn");  
    }

    /// <summary>
    /// Nothing follows either detail slide, so both completion handlers are empty.
    /// </summary>
    private void AnimDetailSlideInComplete()
    {
        
    }

    private void AnimDetailSlideOutStart()
    {
        UIAnimation.Play("TellApp@DetailSlideOut");  
    }

    private void AnimDetailSlideOutComplete()
    {
        
    }
    #endregion
}
