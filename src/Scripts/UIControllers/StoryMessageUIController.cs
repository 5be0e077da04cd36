/*
 * Shows a queued list of story messages one at a time, using its base class's
 * character-by-character drawing. OnInit checks ActiveMessages, disables some shared buttons and
 * plays a fade-in, and AnimFadeInCmp shows the first message. When drawing finishes, the triangle
 * marker appears and touch is allowed; a tap draws the next message, and after the last one a
 * fade-out plays. AnimFadeOutCmp clears the queue, re-enables the buttons unless the previous
 * event was ENDING, and runs OnLastAction once.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Solleren;

public class StoryMessageUIController : BaseDrowTextBehaviour<StoryMessageUIController> {
    /// <summary>
    /// Set by callers before OnInit; if it is null or empty, OnInit skips straight to the fade-out
    /// handling.
    /// </summary>
    public static MessageClass[] ActiveMessages { get; set; }
    /// <summary>
    /// Runs once at the end of a sequence and is then cleared, so it must be set again for each
    /// sequence.
    /// </summary>
    public static System.Action OnLastAction { get; set; }

    private static Animation UIAnimation;
    [SerializeField]
    private RectTransform   ContentRT;
    [SerializeField]
    private RectTransform   MessageTextRT;
    [SerializeField]
    private Text            MessageText;
    [SerializeField]
    private Text            TriangleText;
    
    /// <summary>
    /// Index of the next message to show, shared statically and reset to 0 by OnInit.
    /// </summary>
    private static int      m_MessageNumber;
    private static bool     m_IsTouchEnable;

    /// <summary>
    /// Story messages keyed by Tag from the STORY_MESSAGE_LIST JSON, where Add throws on a
    /// duplicate tag.
    /// </summary>
    public static Dictionary<string, StoryMessageClass> StoryMessageDic;

    protected override void Awake() {
        base.Awake();

        StoryMessageUIController.Instance.InitAwake();
    }
    
    void Start () {
        StoryMessageUIController.Instance.InitStart();
    }
    
    void Update () {
        StoryMessageUIController.Instance.DrowTextUpdate();
        StoryMessageUIController.Instance.TouchUpdate();
    }

    /************************************************************************************************ /
    / **                                        [상속]DrowText                                       ** /
    / ************************************************************************************************/
    protected override void OnDrowTextComplete() {
        // Touch is accepted only from here until the next tap, so taps made during drawing are
        // ignored.
        m_IsTouchEnable = true;

        TriangleText.enabled = true;

        UIAnimation.Play("StoryMessage@Triangle");
    }

    protected override void OnDrowTextUpdated() {

    }

    /************************************************************************************************ /
    / **                                    [BaseCanvasControllerBehaviour]                          ** /
    / ************************************************************************************************/
    void InitAwake() {
        UIAnimation = GetComponent<Animation>();
    }

    void InitStart() {
        // This also runs from OnClear, so the dictionary is rebuilt from whatever LoadManager
        // returns after its own cache is cleared.
        ContentRT.gameObject.SetActive(false);

        TriangleText.enabled = false;

        /* Json Load */
        StoryMessageDic = new Dictionary<string, StoryMessageClass>();

        string retJsonStr = LoadManager.Instance.OnGetJson(JsonType.STORY_MESSAGE_LIST);
        var retArray = JsonHelper.getJsonArray<StoryMessageClass>(retJsonStr);

        foreach (var iter in retArray) {
            StoryMessageDic.Add(iter.Tag, iter);
        }
    }

    private void TouchUpdate () {
        if (m_IsTouchEnable && Input.GetMouseButtonDown(0)) {
            m_IsTouchEnable = false;

            TriangleText.enabled = false;

            UIAnimation.Stop("StoryMessage@Triangle");

            NextMessage();
        }
    }

    private void NextMessage() {
        // Once past the last message, the else branch plays the fade-out instead, and the counter
        // still increments.
        if (m_MessageNumber < StoryMessageUIController.ActiveMessages.Length) {
            /* Message Setting */
            MessageClass iterMessage = StoryMessageUIController.ActiveMessages[m_MessageNumber];

            MessageText.alignment                               = iterMessage.TextAnchor.ToTextAnchor();
            MessageText.fontSize                                = iterMessage.FontSize;
            MessageText.lineSpacing                             = iterMessage.LineSpacing;
            StoryMessageUIController.Instance.MessageText.color          = iterMessage.FontColor.ToColor();
            StoryMessageUIController.Instance.TriangleText.color         = iterMessage.FontColor.ToColor();
            StoryMessageUIController.Instance.IntervalForCharacterDisplay= iterMessage.DrowSpeed;
            StoryMessageUIController.Instance.IsLineBreakWait            = iterMessage.IsLineBreakWait;
            StoryMessageUIController.Instance.LineBreakWaitTime          = iterMessage.LineBreakWaitTime;
            
            // Estimates the text box from character counts. Width is the longest line times
            // FontSize, capped at limitWidth, and height is (lines + 2) × FontSize × LineSpacing,
            // where each line reaching limitWidth adds one line. For example, FontSize 40,
            // LineSpacing 1.2, and lines of 30 and 10 characters give 30 × 40 = 1200 ≥ 993.6, so
            // the width is 993.6, there are 3 lines, and the height is (3 + 2) × 40 × 1.2 = 240.
            var maxStrLength = 0;
            var maxLineCount = 0;
            var limitWidth   = 993.6f;
            var divideStrs = iterMessage.Message.Split('\n');

            maxLineCount = divideStrs.Length;

            for (int i = 0; i < divideStrs.Length; i++) {
                if (maxStrLength < divideStrs[i].Length) {
                    maxStrLength = divideStrs[i].Length;
                }

                if (limitWidth <= (divideStrs[i].Length * iterMessage.FontSize)) {
                    maxLineCount++;
                }
            }

            var messageSizeDeltaX = (limitWidth <= (maxStrLength * iterMessage.FontSize)) ? limitWidth : maxStrLength * iterMessage.FontSize;

            StoryMessageUIController.Instance.MessageTextRT.sizeDelta = new Vector2(messageSizeDeltaX, (maxLineCount + 2) * iterMessage.FontSize * iterMessage.LineSpacing);

            /* Drow Start */
            StoryMessageUIController.Instance.OnDrowTextStart(iterMessage.Message);
        }
        else {
            var lastPreviousEvent = GameManager.PreviousGameEvent;

            // The black-background fade-out matches the black fade-in OnInit picks for the same
            // ENDING case.
            if (GameEvent.ENDING == lastPreviousEvent) {
                    UIAnimation.Play("StoryMessage@FadeOutBkgBlack");
            }
            else {
                UIAnimation.Play("StoryMessage@FadeOut");
            }
        }

        m_MessageNumber++;
    }

    public void OnClear() {
        StoryMessageUIController.Instance.InitStart();
    }
    
    public void OnInit() {
        // With nothing queued, the screen closes at once and OnLastAction still runs.
        if (StoryMessageUIController.ActiveMessages == null || StoryMessageUIController.ActiveMessages.Length < 1) {
            AnimFadeOutCmp();
            return;
        }

        // Base drawing state is reset first, then the counters, so every sequence restarts at
        // message 0.
        StoryMessageUIController.Instance.InitDrowTextBase();
        
        m_MessageNumber = 0;
        m_IsTouchEnable = false;

        StoryMessageUIController.Instance.ContentRT.gameObject.SetActive(true);
        StoryMessageUIController.Instance.DrowText.color = Color.white;

        CommonUIController.Instance.OnSwitchClickEnabled(false, new CommonUIType[] { CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN });


        var lastPreviousEvent = GameManager.PreviousGameEvent;

        if (GameEvent.ENDING == lastPreviousEvent) {
            UIAnimation.Play("StoryMessage@FadeInBkgBlack");
        }
        else {
            UIAnimation.Play("StoryMessage@FadeIn");
        }
    }

    private void AnimFadeInCmp() {
        StoryMessageUIController.Instance.NextMessage();
    }

    private void AnimFadeOutCmp() {
        StoryMessageUIController.ActiveMessages = null;

        StoryMessageUIController.Instance.ContentRT.gameObject.SetActive(false);

        // After ENDING, the buttons stay disabled.
        if (GameEvent.ENDING != GameManager.PreviousGameEvent) {
            CommonUIController.Instance.OnSwitchClickEnabled(true, new CommonUIType[] { CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN });
        }

        if (null != OnLastAction) {
            OnLastAction();
            OnLastAction = null;
        }
    }
}
