/*
 * Drives a dating-style app screen: a profile card that steps through
 * LoveAppSceneController.LoveAppList, a list of mutual matches, and a chat view with automatic
 * keyword replies. Most of the flow is chained through clips on the shared Animation component. A
 * clip plays, and the method named for its completion event starts the next step. For example,
 * when the card's out-clip completes, OnInitMatchTarget runs and fills the card with the next
 * person. The static animation handle, the pending match callback and the measured font size are
 * shared by all coroutines here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Solleren;
using System.Collections;
using System.Collections.Generic;

public class LoveAppCanvasController : BaseCanvasControllerBehaviour<LoveAppCanvasController>
{
    /// <summary>
    /// Static and assigned in InitAwake, so every method and coroutine drives the same Animation
    /// component.
    /// </summary>
    static Animation UIAnimation;

    protected override void Awake() { base.Awake(); Instance.InitAwake(); }
    private void Start() { Instance.InitStart(); }

    [SerializeField]
    RectTransform ContentRT;

    [Header("Match")]
    [SerializeField]
    RectTransform MatchParentRT;
    [SerializeField]
    Image MatchTargetImage;
    [SerializeField]
    Text MatchTargetName;
    [SerializeField]
    Text MatchTargetDescription;
    [SerializeField]
    Button MatchTargetLikeBtn;
    [SerializeField]
    Button MatchTargetBadBtn;
    [Header("Match")]
    [SerializeField]
    Image MatchedFrameImage;
    [SerializeField]
    Image MatchedHairtImage;
    [SerializeField]
    Text MatchedText;

    [Header("DMList")]
    [SerializeField]
    RectTransform DMListParentRT;
    [SerializeField]
    ScrollRect DMListScrollRect;
    [SerializeField]
    RectTransform DMListBaseNodeRT;

    [Header("DM")]
    [SerializeField]
    RectTransform DMParentRT;
    [SerializeField]
    ScrollRect DMScrollRect;
    [SerializeField]
    RectTransform DMBaseNodeRT;
    [SerializeField]
    Text DMTitleText;
    [SerializeField]
    Color RightDMNodeColor;
    [SerializeField]
    Color LeftDMNodeColor;
    [SerializeField]
    Color LeftDMTextColor;
    [SerializeField]
    GameObject DMInputFieldGO;

    /// <summary>
    /// Index of the next profile to show. OnInitMatchTarget wraps it to 0 once it passes the end of
    /// the list.
    /// </summary>
    [HideInInspector]
    public int MatchTargetNumber = 0;

    private void InitAwake()
    {
        UIAnimation = GetComponent<Animation>();

        ContentRT.localScale = Vector3.zero;

        // Anchors spanning x from 1 to 2 place each panel one full parent width to the right, off
        // screen, until a slide clip moves it.
        DMListParentRT.anchorMin = Vector2.right;
        DMListParentRT.anchorMax = Vector2.right + Vector2.one;

        DMParentRT.anchorMin = Vector2.right;
        DMParentRT.anchorMax = Vector2.right + Vector2.one;

        // Clears any callback left in the static field by an earlier instance, so a stale match
        // event cannot fire.
        m_MatchAnimCompCallBackAction = null;
    }
    private void InitStart()
    {
        // White with zero alpha, so these elements can later fade in by alpha alone.
        Color transparency = new Color(1.0f, 1.0f, 1.0f, 0.0f);

        MatchedFrameImage.color = Color.clear;
        MatchedHairtImage.transform.localScale = Vector3.zero;
        MatchedText.color = transparency;

        MatchTargetImage.color = transparency;
        MatchTargetName.color = Color.clear;
        MatchTargetDescription.color = Color.clear;

        // The base nodes are kept hidden as templates. InitDMList and InstDM clone them and enable
        // each clone.
        DMListBaseNodeRT.name = "BaseNode";
        DMListBaseNodeRT.gameObject.SetActive(false);
        DMBaseNodeRT.name = "BaseNode";
        DMBaseNodeRT.gameObject.SetActive(false);

        MatchTargetLikeBtn.transform.localScale = Vector3.zero;
        MatchTargetBadBtn.transform.localScale = Vector3.zero;

        // Reads the template message's font size once. InstDM later adds it as vertical padding to
        // every message node.
        m_DetailFontSize = DMBaseNodeRT.transform.GetChild(0).GetChild(0).GetComponent<Text>().fontSize;
    }
    /// <summary>
    /// Fills the card with the next profile that is not already a mutual match. It skips mutual
    /// matches by advancing the index and recursing. The card's buttons are left non-interactable
    /// here.
    /// </summary>
    public IEnumerator OnInitMatchTarget()
    {
        // Stops when no candidate remains. This check guarantees that the skip-recursion below
        // ends, and it also covers an empty list, for which TrueForAll returns true.
        if (Array.TrueForAll(LoveAppSceneController.LoveAppList, l => l.IsFollow && l.IsFollower)) { yield break; }
        // Example: with 3 profiles and MatchTargetNumber 3, the index wraps to 0.
        if (LoveAppSceneController.LoveAppList.Length <= MatchTargetNumber) { MatchTargetNumber = 0; }

        LoveAppListClass matchTarget = LoveAppSceneController.LoveAppList[MatchTargetNumber];

        // Mutual matches appear in the DM list, not on the card, so they are skipped.
        if(matchTarget.IsFollow && matchTarget.IsFollower)
        {
            MatchTargetNumber++;
            yield return Instance.OnInitMatchTarget();
            yield break;
        }

        Sprite sprite = LoadManager.Instance.OnGetSprite(new object[] { "spriteType", SpriteType.USERS, "fileName", matchTarget.ImageFileName, "isUseCache", true });

        Instance.MatchTargetImage.sprite = sprite;
        Instance.MatchTargetName.text = matchTarget.PersonName + " " + matchTarget.Age;
        Instance.MatchTargetDescription.text = matchTarget.Description;

        MatchTargetLikeBtn.interactable = false;
        MatchTargetLikeBtn.onClick.RemoveAllListeners();
        MatchTargetLikeBtn.onClick.AddListener(() =>
        {
            if (InfoUIController.Instance.IsInfoActive) { return; }

            MatchTargetLikeBtn.interactable = false;
            MatchTargetBadBtn.interactable = false;

            // Liking marks the follow at once. If the profile already follows back, this makes it
            // a mutual match.
            matchTarget.IsFollow = true;

            if (matchTarget.IsFollower)
            {
                Instance.MatchedText.text = LoadManager.Instance.OnText("LoveAppMatchedMessage", new string[] { matchTarget.PersonName, "\n" });

                UIAnimation.Play("LoveApp@MatchedIn");

                // Held until the next AnimMatchTargetInComplete, which runs the callback once and
                // clears it. The MATCH info event therefore appears after the following card has
                // come in.
                m_MatchAnimCompCallBackAction = () =>
                {
                    if(matchTarget.InfoEvent.ActionType == InfoActiveType.MATCH)
                    {
                        InfoUIController.Instance.OnAddInfo(matchTarget.InfoEvent);
                    }
                };
            }
            else
            {
                UIAnimation.Play("LoveApp@MatchTargetOut");
            }
        });

        MatchTargetBadBtn.interactable = false;
        MatchTargetBadBtn.onClick.RemoveAllListeners();
        // Passing only plays the out-clip. Its completion event loads the next profile.
        MatchTargetBadBtn.onClick.AddListener(() =>
        {
            MatchTargetLikeBtn.interactable = false;
            MatchTargetBadBtn.interactable = false;

            UIAnimation.Play("LoveApp@MatchTargetOut");
        });

        yield return UtilityManager.OneFrame;

        UIAnimation.Play("LoveApp@MatchTargetIn");
        // Advanced after the in-clip starts, so the next call shows the following entry.
        MatchTargetNumber++;
    }

    /// <summary>
    /// Builds one list row per mutual match. Each row opens that person's chat. The rows are
    /// removed again when the list slides out.
    /// </summary>
    IEnumerator InitDMList()
    {
        for(int i = 0; i < LoveAppSceneController.LoveAppList.Length; i++)
        {
            LoveAppListClass loveData = LoveAppSceneController.LoveAppList[i];

            if (loveData.IsFollow && loveData.IsFollower)
            {
                GameObject node = Instantiate(DMListBaseNodeRT.gameObject, Vector3.zero, Quaternion.identity);

                Sprite sprite = LoadManager.Instance.OnGetSprite(new object[] { "spriteType", SpriteType.USERS, "fileName", loveData.ImageFileName, "isUseCache", true });
                node.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = sprite;
                node.transform.GetChild(1).GetComponent<Text>().text = loveData.PersonName;

                Button button = node.transform.GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() =>
                {
                    if (InfoUIController.Instance.IsInfoActive) { return; }

                    // The input field's visibility depends on the selected person's data. The
                    // active target set here is used by OnInputFieldEndEdit to choose replies.
                    Instance.DMInputFieldGO.SetActive(loveData.IsShowInputField);
                    
                    LoveAppSceneController.Instance.ActiveTargetUserData = loveData;
                    Instance.DMParentRT.gameObject.SetActive(true);

                    Instance.DMTitleText.text = loveData.PersonName;

                    GameManager.Instance.StartCoroutine(Instance.InitDM(loveData.DM));
                });

                node.transform.SetParent(Instance.DMListScrollRect.content.transform, false);
                node.SetActive(true);

                // Waits one frame between rows.
                yield return UtilityManager.OneFrame;
            }
        }

        yield return UtilityManager.OneFrame;

        // Stops scrolling inertia and resets the list to the top before it slides in.
        DMListScrollRect.StopMovement();
        DMListScrollRect.content.anchoredPosition = Vector2.zero;
        Instance.AnimDMListSlideIn();
    }
    IEnumerator InitDM(LoveAppDMClass[] dmList)
    {
        for(int i = 0; i < dmList.Length; i++)
        {
            LoveAppDMClass dm = dmList[i];

            yield return Instance.InstDM(dm, false);
        }

        yield return UtilityManager.OneFrame;

        Instance.AnimDMSlideIn();
    }
    /// <summary>
    /// Adds one chat bubble. When isPost is set, it also scrolls the view until the end of the
    /// content is visible.
    /// </summary>
    IEnumerator InstDM(LoveAppDMClass dm, bool isPost)
    {
        GameObject node = Instantiate(DMBaseNodeRT.gameObject, Vector3.zero, Quaternion.identity);

        Image messageFrame = node.transform.GetChild(0).GetComponent<Image>();
        Text messageText = messageFrame.transform.GetChild(0).GetComponent<Text>();

        // Example: with font size 40 and ContentRT width 0, contentWidth is 1242 − 160 = 1082, and
        // the wrap width passed on is 1082 − 160 = 922.
        float contentWidth = 1242.0f + ContentRT.sizeDelta.x - (messageText.fontSize * 4.0f);

        node.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = UtilityManager.Instance.FormatStringsToLimitWidth(dm.Message, messageText.fontSize, contentWidth - (messageText.fontSize * 4));

        // The node and its text are both scaled by (−1, 1, 1). The bubble is mirrored to the right
        // side, and the text, flipped twice, stays readable.
        if (dm.IsOwn)
        {
            messageFrame.color = RightDMNodeColor;
            node.transform.GetChild(0).GetChild(0).localScale = Vector3.one - (Vector3.right * 2.0f);
            messageText.color = Color.white;
            node.transform.localScale = Vector3.one - (Vector3.right * 2.0f);
        }
        else
        {
            node.transform.GetChild(0).GetComponent<Image>().color = LeftDMNodeColor;
            node.transform.GetChild(0).GetChild(0).localScale = Vector3.one;
            messageText.color = Instance.LeftDMTextColor;
            node.transform.localScale = Vector3.one;
        }

        node.transform.SetParent(Instance.DMScrollRect.content.transform, false);

        // The event is handed to the node only when one exists, so ordinary messages carry none.
        if (dm.InfoEvent != null)
        {
            node.GetComponent<NodeUIController>().InfoEvent = dm.InfoEvent;
        }

        RectTransform nodeRT = node.GetComponent<RectTransform>();
        RectTransform nodeFontRT = node.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();

        node.SetActive(true);

        // The text's height is read one frame after the node is activated, not in the same frame.
        yield return UtilityManager.OneFrame;

        // Node height is text height plus the measured font size. Example: text 120 and font size
        // 40 give a node 160 tall.
        nodeRT.sizeDelta = new Vector2(Instance.DMBaseNodeRT.sizeDelta.x, nodeFontRT.sizeDelta.y + m_DetailFontSize);

        if (isPost)
        {
            yield return UtilityManager.OneFrame;

            // isPost never changes inside the loop, so the loop ends only at the break. It scrolls
            // 10 units per frame. Example: with content 2000 tall and a viewport 1600 tall, it
            // stops once anchoredPosition.y reaches 400.
            while (isPost)
            {
                if (Instance.DMScrollRect.content.sizeDelta.y - Instance.DMScrollRect.GetComponent<RectTransform>().rect.height <= Instance.DMScrollRect.content.anchoredPosition.y)
                {
                    break;
                }

                Instance.DMScrollRect.content.anchoredPosition += Vector2.up * 10;

                yield return UtilityManager.OneFrame;
            }

            Utility.Log("ScroolDown end!");
        }
    }
    /// <summary>
    /// Posts the player's typed message, clears the field, then starts exactly one reply sequence:
    /// the first keyword match, or else the fallback reply.
    /// </summary>
    public void OnInputFieldEndEdit(Text text)
    {
        if(text.text.Length > 0)
        {
            string mainText = text.text;

            LoveAppDMClass dm = new LoveAppDMClass();

            dm.IsOwn = true;
            dm.Message = mainText;
            dm.InfoEvent = null;

            GameManager.Instance.StartCoroutine(Instance.InstDM(dm, true));

            text.text = string.Empty;

            bool isMatch = false;

            // Reply sets are checked in order, and within each set its trigger words are checked
            // in order. The first non-empty word found as a case-sensitive substring wins.
            foreach(LoveAppDMReplyMessageClass reply in LoveAppSceneController.Instance.ActiveTargetUserData.DMReply)
            {
                foreach(string key in reply.TriggerWordList)
                {
                    // Contains returns true for an empty key, so the length test keeps empty
                    // trigger words from matching everything.
                    if(mainText.Contains(key) && key.Length > 0)
                    {
                        isMatch = true;

                        GameManager.Instance.StartCoroutine(Instance.SendReplyDM(reply.ReplyMessageList, reply.ReplayDelayTime, reply.InfoEvent));

                        break;
                    }

                   if(isMatch) { break; }
                }
                if (isMatch) { break; }
            }

            // With no trigger matched, the target's fallback reply set is always sent.
            if (!isMatch)
            {
                LoveAppDMReplyAbsolutelyMessageClass replyAbsoluteData = LoveAppSceneController.Instance.ActiveTargetUserData.ReplyAbsolutelyDM;
                GameManager.Instance.StartCoroutine(Instance.SendReplyDM(replyAbsoluteData.ReplyMessageList, replyAbsoluteData.ReplayDelayTime, replyAbsoluteData.InfoEvent));
            }
        }
        else if(text.text.Length == 0)
        {
            Utility.Log("Main Input Empty:" + text.text);
        }
    }
    /// <summary>
    /// Posts each reply in turn. Before each one it waits delayTime, measured in real time so the
    /// time scale does not affect it. All replies in the set share the same info event.
    /// </summary>
    IEnumerator SendReplyDM(string[] replyStrs, float delayTime, InfoEventClass infoEvent)
    {
        for(int i = 0; i < replyStrs.Length; i++)
        {
            yield return new WaitForSecondsRealtime(delayTime);

            LoveAppDMClass dm = new LoveAppDMClass();

            dm.IsOwn = false;
            dm.Message = replyStrs[i];
            dm.InfoEvent = infoEvent;

            // Waiting for InstDM, scrolling included, keeps the replies in order.
            yield return Instance.InstDM(dm, true);
        }

        yield return UtilityManager.OneFrame;
    }
    public void OnClickDMList()
    {
        if (InfoUIController.Instance.IsInfoActive) { return; }

        GameManager.Instance.StartCoroutine(Instance.InitDMList());
    }

    public void OnClickBackMatch()
    {
        if (InfoUIController.Instance.IsInfoActive) { return; }

        Instance.AnimDMListSlideOut();
    }

    public void OnClickBackList()
    {
        if (InfoUIController.Instance.IsInfoActive) { return; }

        Instance.AnimDMSlideOut();
    }

    #region Animation
    /// <summary>
    /// Play stops only clips on the same layer. Separate layers therefore let the scale, list and
    /// chat clips run alongside one another.
    /// </summary>
    public void OnAnimScaleIn()
    {
        UIAnimation["LoveApp@ScaleIn"].layer = 1;
        UIAnimation.Play("LoveApp@ScaleIn");
    }
    public void OnAnimScaleOut()
    {
        UIAnimation["LoveApp@ScaleOut"].layer = 1;
        UIAnimation.Play("LoveApp@ScaleOut");
    }
    void AnimDMListSlideIn()
    {
        UIAnimation["LoveApp@DMListSlideIn"].layer = 2;
        UIAnimation.Play("LoveApp@DMListSlideIn");
    }
    void AnimDMListSlideOut()
    {
        UIAnimation["LoveApp@DMListSlideOut"].layer = 2;
        UIAnimation.Play("LoveApp@DMListSlideOut");
    }

    void AnimDMSlideIn()
    {
        UIAnimation["LoveApp@DMSlideIn"].layer = 3;
        UIAnimation.Play("LoveApp@DMSlideIn");
    }

    void AnimDMSlideOut()
    {
        UIAnimation["LoveApp@DMSlideOut"].layer = 3;
        UIAnimation.Play("LoveApp@DMSlideOut");
    }

    // Animation Events
    void AnimScaleInComplete()
    {
        // Once the scale-in completes, and after the 0.5 delay passed to OnInvoke, the first card
        // is loaded. The app's own info is queued if its type is CLICK or SHOW.
        UtilityManager.Instance.OnInvoke(() =>
        {
            GameManager.Instance.StartCoroutine(Instance.OnInitMatchTarget());

            AppClass app = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];

            if (app.InfoEvent.ActionType == InfoActiveType.CLICK || app.InfoEvent.ActionType == InfoActiveType.SHOW)
            {
                InfoUIController.Instance.OnAddInfo(app.InfoEvent);
            }

        }, 0.5f);
    }
    void AnimScaleOutComplete()
    {
        // Marks the scene as inactive once the closing scale clip has completed.
        LoveAppSceneController.IsSceneActive = false;
    }

    /// <summary>
    /// Set by the like button on a mutual match and run at most once.
    /// </summary>
    static Action m_MatchAnimCompCallBackAction;
    void AnimMatchTargetInComplete()
    {
        if(m_MatchAnimCompCallBackAction != null)
        {
            m_MatchAnimCompCallBackAction();
            m_MatchAnimCompCallBackAction = null;
        }
    }
    /// <summary>
    /// Every card exit, whether from liking, passing or a finished match, continues by loading the
    /// next profile here.
    /// </summary>
    void AnimMatchTargetOutComplete()
    {
        GameManager.Instance.StartCoroutine(Instance.OnInitMatchTarget());
    }
    /// <summary>
    /// The match banner stays up for the 3.0 delay passed to OnInvoke. Then MatchedOut plays, and
    /// its completion sends the card out.
    /// </summary>
    void AnimMatchedInComplete()
    {
        UtilityManager.Instance.OnInvoke(() =>
        {
            UIAnimation["LoveApp@MatchedOut"].layer = 3;
            UIAnimation.Play("LoveApp@MatchedOut");
        }, 3.0f);
    }
    void AnimMatchedOutComplete()
    {
        UIAnimation.Play("LoveApp@MatchTargetOut");
    }
    void AnimDMListSlideInComplete()
    { }
    /// <summary>
    /// Clears the rows so the next InitDMList, which creates every row again, does not duplicate
    /// them.
    /// </summary>
    void AnimDMListSlideOutComplete()
    {
        UtilityManager.Instance.OnRemoveChildNode(Instance.DMListScrollRect.content.transform);
    }

    void AnimDMSlideInComplete()
    {
    }

    void AnimDMSlideOutComplete()
    {
        UtilityManager.Instance.OnRemoveChildNode(Instance.DMScrollRect.content.transform);
    }
    #endregion
    #region Introspection
#pragma warning disable 0169, 0649
    /// <summary>
    /// Static, so the value measured in InitStart is shared by all InstDM calls.
    /// </summary>
    private static float m_DetailFontSize;

#pragma warning restore 0169,0649
    #endregion
}
