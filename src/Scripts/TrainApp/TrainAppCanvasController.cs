/*
 * Drives the train app's canvas, which has a search page, a result panel and a history list that
 * slide in and out over it. Awake hides the content and parks both panels off screen. OnInit
 * copies the search and result text from TrainAppSceneController.TrainAppData. The history list is
 * rebuilt from that data every time it opens and is torn down when it slides out. Every clip plays
 * on one static Animation. The methods named as animation completions add info through
 * InfoUIController, and they mark the scene inactive after the scale-out.
 */
using System.Collections;
using Solleren;
using UnityEngine;
using UnityEngine.UI;

public class TrainAppCanvasController : BaseCanvasControllerBehaviour<TrainAppCanvasController>
{
    /// <summary>
    /// Static, so it refers to the Animation of the canvas that ran InitAwake most recently.
    /// </summary>
    static Animation UIAnimation;

    [SerializeField]
    private RectTransform ContentRT;

    [Header("Search")]
    [SerializeField]
    private Text SearchFromStaName;
    [SerializeField]
    private Text SearchToStaName;

    [Header("Result")]
    [SerializeField]
    private RectTransform ResultParentRT;
    [SerializeField]
    private Text ResultDateText;
    [SerializeField]
    private Text ResultStartStationTimeText;
    [SerializeField]
    private Text ResultStartStationNameText;
    [SerializeField]
    private Text ResultStartLineNameText;
    [Space(10f)]
    [SerializeField]
    private Text ResultViaStationTimeText;
    [SerializeField]
    private Text ResultViaStationNameText;
    [SerializeField]
    private Text ResultViaLineNameText;
    [Space(10f)]
    [SerializeField]
    private Text ResultEndStationTimeText;
    [SerializeField]
    private Text ResultEndStationNameText;

    [Header("History")]
    [SerializeField]
    private RectTransform HistoryParentRT;
    [SerializeField]
    private ScrollRect HistoryScrollRect;
    [SerializeField]
    private RectTransform HistoryBaseNode;

    #region Initialize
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
        // A scale of zero keeps the content invisible until the scale-in clip grows it.
        ContentRT.localScale = Vector3.zero;

        // Anchors from (1,0) to (2,1) place each panel one full parent width to the right, so it
        // is off screen until its slide clip moves it.
        ResultParentRT.anchorMin = Vector2.right;
        ResultParentRT.anchorMax = Vector2.right + Vector2.one;

        HistoryParentRT.anchorMin = Vector2.right;
        HistoryParentRT.anchorMax = Vector2.right + Vector2.one;
    }
    private void InitStart()
    {
        // The template node stays inactive; only the clones made in InitHistory are shown.
        HistoryBaseNode.gameObject.name = "BaseNode";
        HistoryBaseNode.gameObject.SetActive(false);
    }
    #endregion

    #region Child Function
    /// <summary>
    /// For each history entry, the coroutine clones the template and writes Line into the first
    /// child's Text and Date into that child's own first child. It then parents the clone under the
    /// scroll content without keeping world position. After that it gives the clone the entry's
    /// InfoEvent and waits one frame before the next entry. With an empty history, it goes straight
    /// to the reset and the slide-in.
    /// </summary>
    private IEnumerator InitHistory()
    {
        for (int i = 0; i < TrainAppSceneController.TrainAppData.History.Length; i++)
        {
            TrainHistoryClass historyData = TrainAppSceneController.TrainAppData.History[i];
            GameObject node = Instantiate(HistoryBaseNode.gameObject, Vector3.zero, Quaternion.identity);

            node.transform.GetChild(0).GetComponent<Text>().text = historyData.Line;
            node.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = historyData.Date;
            node.transform.SetParent(HistoryScrollRect.content.transform, false);
            node.SetActive(true);

            node.GetComponent<NodeUIController>().InfoEvent = historyData.InfoEvent;

            yield return UtilityManager.OneFrame;
        }

        // The scroll is stopped and moved back to the top before the slide-in, so the list appears
        // from its first entry.
        HistoryScrollRect.StopMovement();
        HistoryScrollRect.content.anchoredPosition = Vector3.zero;
        Instance.AnimHistorySlideIn();
    }

    public void OnInit()
    {
        Instance.SearchFromStaName.text = TrainAppSceneController.TrainAppData.Search.From;
        Instance.SearchToStaName.text = TrainAppSceneController.TrainAppData.Search.To;

        Instance.ResultDateText.text = TrainAppSceneController.TrainAppData.Result.Date;
        Instance.ResultStartStationTimeText.text = TrainAppSceneController.TrainAppData.Result.StartStationTime;
        Instance.ResultStartStationNameText.text = TrainAppSceneController.TrainAppData.Result.StartStationName;
        Instance.ResultStartLineNameText.text = TrainAppSceneController.TrainAppData.Result.StartLineName;
        Instance.ResultViaStationTimeText.text = TrainAppSceneController.TrainAppData.Result.ViaStationTime;
        Instance.ResultViaStationNameText.text = TrainAppSceneController.TrainAppData.Result.ViaStationName;
        Instance.ResultViaLineNameText.text = TrainAppSceneController.TrainAppData.Result.ViaLineName;
        Instance.ResultEndStationTimeText.text = TrainAppSceneController.TrainAppData.Result.EndStationTime;
        Instance.ResultEndStationNameText.text = TrainAppSceneController.TrainAppData.Result.EndStationName;
    }
    #endregion

    #region Event Function
    public void OnClickBackSearchFromResult()
    {
        // While an info popup is active, the navigation buttons do nothing.
        if (InfoUIController.Instance.IsInfoActive)
            return;

        Instance.AnimResultSlideOut();
    }
    public void OnClickBackSearchFromHistory()
    {
        if (InfoUIController.Instance.IsInfoActive)
            return;

        Instance.AnimHistorySlideOut();
    }
    public void OnClickSearch()
    {
        if (InfoUIController.Instance.IsInfoActive)
            return;

        // A CLICK info is added as soon as the search is pressed. A SHOW info waits until the
        // result slide-in completes.
        if (TrainAppSceneController.TrainAppData.Result.InfoEvent.ActionType == InfoActiveType.CLICK)
            InfoUIController.Instance.OnAddInfo(TrainAppSceneController.TrainAppData.Result.InfoEvent);

        Instance.AnimResultSlideIn();
    }
    public void OnClickHistory()
    {
        // The coroutine runs on GameManager rather than on this canvas.
        GameManager.Instance.StartCoroutine(Instance.InitHistory());
    }
    #endregion

    #region Anim Function
    public void OnAnimScaleIn()
    {
        UIAnimation.Play("TrainApp@ScaleIn");
    }
    public void OnAnimScaleOut()
    {
        UIAnimation.Play("TrainApp@ScaleOut");
    }

    private void AnimResultSlideIn()
    {
        UIAnimation.Play("TrainApp@ResultSlideIn");
    }
    private void AnimResultSlideOut()
    {
        UIAnimation.Play("TrainApp@ResultSlideOut");
    }

    private void AnimHistorySlideIn()
    {
        UIAnimation.Play("TrainApp@HistorySlideIn");
    }
    private void AnimHistorySlideOut()
    {
        UIAnimation.Play("TrainApp@HistorySlideOut");
    }
    #endregion

    #region Anim Events Functions
    private void AnimScaleInComplete()
    {
        // The current game event must be a key of AppHomeDataDic, or the dictionary lookup throws.
        AppClass appClass = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];

        if (appClass.InfoEvent.ActionType == InfoActiveType.CLICK || appClass.InfoEvent.ActionType == InfoActiveType.SHOW)
            InfoUIController.Instance.OnAddInfo(appClass.InfoEvent);
    }
    private void AnimScaleOutComplete()
    {
        TrainAppSceneController.IsSceneActive = false;
    }

    private void AnimResultSlideInComplete()
    {
        if (TrainAppSceneController.TrainAppData.Result.InfoEvent.ActionType == InfoActiveType.SHOW)
            InfoUIController.Instance.OnAddInfo(TrainAppSceneController.TrainAppData.Result.InfoEvent);
    }
    private void AnimResultSlideOutComplete()
    {
    }

    private void AnimHistorySlideInComplete()
    {
    }
    private void AnimHistorySlideOutComplete()
    {
        // Clearing the content and resetting the scroll here lets the next OnClickHistory rebuild
        // the list from scratch without duplicate nodes.
        UtilityManager.Instance.OnRemoveChildNode(HistoryScrollRect.content.transform);
        HistoryScrollRect.StopMovement();
        HistoryScrollRect.content.anchoredPosition = Vector3.zero;
    }
    #endregion
}
