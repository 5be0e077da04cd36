/*
 * Builds and drives the screens of a social-feed style app: a scrolling timeline, a profile detail
 * panel, an account or conversation picker and a direct-message chat, each filled at runtime by
 * cloning hidden template nodes with data from the static dictionaries on
 * TwillerAppSceneController. OnInstListNodes builds the timeline and then plays the open
 * animation; tapping a node starts a coroutine on GameManager.Instance that fills the next panel
 * while its slide-in clip plays, and the ...SlideOutComplete methods empty a panel's content after
 * it leaves. After parenting each clone the coroutines wait one frame so layout has sized the
 * message text before they raise the node's minimum height. Like state lives per tweet in
 * PlayerPrefs, and like taps in the detail panel are copied onto the matching timeline node. The
 * button handlers return early while InfoUIController reports an active info view.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Solleren;
using PlayerPrefs = Solleren.PlayerPrefs;

public class TwillerAppCanvasController : BaseCanvasControllerBehaviour<TwillerAppCanvasController>
{
	#region 物件宣告
	/// <summary>
	/// Static, so all instances share the Animation found in InitAwake; every slide and scale clip
	/// is played through it.
	/// </summary>
	static Animation UIAnimation;
    [SerializeField] RectTransform ContentRT;

    [Header("List")]
    [SerializeField] ScrollRect ListScrollRect;
    [SerializeField] Transform ListBaseNodeTF;
	/// <summary>
	/// Like and unlike colours tint both the heart image and the count text on timeline and detail
	/// nodes.
	/// </summary>
	[SerializeField] Color LikeColor;
	[SerializeField] Color UnLikeColor;
	/// <summary>
	/// Used for reply connector lines and the separator under a tweet, depending on its TweetType.
	/// </summary>
	[SerializeField] Color ReplyColor;
	[SerializeField] Color SeparateColor;

    [Header("Detail")]
    [SerializeField] ScrollRect DetailScrollRect;
    [SerializeField] RectTransform DetailParentRT;
    [SerializeField] Transform DetailProfileBaseNodeTF;
    [SerializeField] Transform DetailBaseNodeTF;
    [SerializeField] Button DetailHeaderBackBtn;

    [Header("Select")]
    [SerializeField] RectTransform SelectParentRT;
    [SerializeField] ScrollRect SelectScrollRect;
    [SerializeField] Transform SelectBaseNodeTF;
    [SerializeField] Text SelectTitleText;

    [Header("DM")]
    [SerializeField] RectTransform DMParentRT;
    [SerializeField] ScrollRect DMScrollRect;
    [SerializeField] RectTransform DMBaseNodeRT;
    [SerializeField] Text DMTitleText;
	[SerializeField] Color RightDMNodeColor;
	[SerializeField] Color LeftDMNodeColor;
	[SerializeField] Color LeftDMNodeTextColor;
    /// <summary>
    /// Input area for the chat, shown or hidden per conversation from its IsShowInputField flag.
    /// </summary>
    [SerializeField] GameObject DMInputGO;

    [Header("Ad")]
    [SerializeField] Transform NendAdListBaseNodeTF;
    [SerializeField] Transform NendAdDetailBaseNodeTF;

    /// <summary>
    /// Font size of the chat template's text, read in InitStart and used for bubble padding and
    /// width limits.
    /// </summary>
    static float m_DMFontSize;
    /// <summary>
    /// Width budget for chat text, set once in InitStart; InstDMMessageNode subtracts another four
    /// font sizes from it before wrapping.
    /// </summary>
    static float m_ContentWidth;

    /// <summary>
    /// One-shot action set when a timeline node is tapped and run, then cleared, by
    /// AnimDetailSlideInComplete.
    /// </summary>
    static System.Action m_DetailSlideInAnimCompCallBackAction;
    #endregion

    #region 繼承物件
    /// <summary>
    /// Base Awake runs first, then the scale and anchor setup below.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
		this.InitAwake();
	}

    void Start()
    {
        this.InitStart();
    }
    #endregion

    #region 初始化
    void InitAwake()
    {
        // Must run before any Anim... method is called, since they all play clips on this
        // component.
        UIAnimation = GetComponent<Animation>();

        // The content starts at zero scale and stays invisible until a scale clip changes it.
        this.ContentRT.localScale = Vector3.zero;

        // Anchors running from (1,0) to (2,1) place the detail panel one full parent width to the
        // right, outside the visible area.
        this.DetailParentRT.anchorMin = Vector2.right;
        this.DetailParentRT.anchorMax = Vector2.right + Vector2.one;

        // The select panel is placed off to the right in the same way.
        this.SelectParentRT.anchorMin = Vector2.right;
        this.SelectParentRT.anchorMax = Vector2.right + Vector2.one;

        // The chat panel is placed off to the right in the same way.
        this.DMParentRT.anchorMin = Vector2.right;
        this.DMParentRT.anchorMax = Vector2.right + Vector2.one;

        // Clears any callback left in the shared static from a previous instance.
        m_DetailSlideInAnimCompCallBackAction = null;
    }

    void InitStart()
    {
        // Templates are renamed and deactivated so they never show; clones are activated only
        // after their contents are filled.
        this.ListBaseNodeTF.gameObject.SetActive(false);
        this.ListBaseNodeTF.gameObject.name = "BaseNode";

        this.DetailProfileBaseNodeTF.gameObject.name = "BaseNode";
        this.DetailProfileBaseNodeTF.gameObject.SetActive(false);

        this.DetailBaseNodeTF.gameObject.name = "BaseNode";
        this.DetailBaseNodeTF.gameObject.SetActive(false);

        // The panels start inactive as well as off screen.
        this.DetailParentRT.gameObject.SetActive(false);

        this.SelectBaseNodeTF.gameObject.name = "BaseNode";
        this.SelectBaseNodeTF.gameObject.SetActive(false);

        this.SelectParentRT.gameObject.SetActive(false);

        this.DMBaseNodeRT.gameObject.name = "BaseNode";
        this.DMBaseNodeRT.gameObject.SetActive(false);

        this.DMParentRT.gameObject.SetActive(false);

        // This requires the chat template's first child to have a Text as its own first child; the
        // font size is read from there.
        m_DMFontSize = this.DMBaseNodeRT.GetChild(0).GetChild(0).GetComponent<Text>().fontSize;
        // Example: with a ContentRT width delta of -100 and font size 40, this gives 1242 - 100 -
        // 160 = 982.
        m_ContentWidth = 1242.0f + this.ContentRT.sizeDelta.x - (m_DMFontSize * 4.0f);

        this.NendAdListBaseNodeTF.gameObject.name = "BaseNode";
        this.NendAdListBaseNodeTF.gameObject.SetActive(false);

        this.NendAdDetailBaseNodeTF.gameObject.name = "BaseNode";
        this.NendAdDetailBaseNodeTF.gameObject.SetActive(false);
    }
    #endregion

    #region Coroutine
    /// <summary>
    /// Rebuilds the timeline for the active account, one tweet node per frame, putting an ad clone
    /// before every sixth tweet.
    /// </summary>
    IEnumerator InstListNodes()
    {
        // The indexer throws KeyNotFoundException if the active account has no timeline entry.
        var twiller = TwillerAppSceneController.TwillerListDic[TwillerAppSceneController.ActiveAccountID];

        for (int i = 0; i < twiller.TweetList.Length; ++i)
        {
            // The ad goes before tweets 6, 12, 18 and so on, giving six tweets, an ad, six tweets,
            // an ad.
            if(i != 0 && (i % 6 == 0))
            {
                var adNode = GameObject.Instantiate(this.NendAdListBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
                adNode.SetActive(true);
                adNode.transform.SetParent(this.ListScrollRect.content.transform, false);

                // A one-frame wait lets the layout size the ad's message text, and that height is
                // then added to the ad's minimum height.
                yield return UtilityManager.OneFrame;

                var adMessageRT = adNode.transform.GetChild(2).GetComponent<RectTransform>();
                adNode.GetComponent<LayoutElement>().minHeight += adMessageRT.sizeDelta.y;
            }

            var tweet = twiller.TweetList[i];
            var user = TwillerAppSceneController.TwillerUserDic[tweet.TargetID];

            var node = GameObject.Instantiate(this.ListBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
            // The clone is named by the tweet's Tag, and RefreshLikeUIListNodes finds it by that
            // name.
            node.gameObject.name = tweet.Tag;

            // The node layout is fixed: child 0 holds the reply lines and thumbnail, 1 the names,
            // 2 the message, 3 the retweet, like and day row, and 4 the separator.
            var replyTalkLineImage = node.transform.GetChild(0).GetChild(0).GetComponent<Image>();
            var replyLineImage = node.transform.GetChild(0).GetChild(1).GetComponent<Image>();
            var separateImage = node.transform.GetChild(4).GetComponent<Image>();
            // Each reply type shows a different mix of connector lines and separator; any other
            // type keeps the template's colours.
            switch (TwillerAppSceneController.Instance.ConvertStrToTweetType(tweet.TweetType))
            {
                case TweetType.REPLY_NONE:
                    replyTalkLineImage.color = Color.clear;
                    replyLineImage.color = Color.clear;
                    separateImage.color = this.ReplyColor;
                break;
                case TweetType.REPLY_TAKE:
                    replyTalkLineImage.color = this.ReplyColor;
                    replyLineImage.color = Color.clear;
                    separateImage.color = Color.clear;
                break;
                case TweetType.REPLY:
                    replyTalkLineImage.color = Color.clear;
                    replyLineImage.color = this.ReplyColor;
                    separateImage.color = this.ReplyColor;
                break;
                case TweetType.REPLY_BOTH:
                    replyTalkLineImage.color = this.ReplyColor;
                    replyLineImage.color = this.ReplyColor;
                    separateImage.color = Color.clear;
                break;
            }

            var nodeButton = node.GetComponent<Button>();
            nodeButton.onClick.RemoveAllListeners();
            // The lambda captures this iteration's tweet and user, which are declared inside the
            // loop, so each node opens its own author's profile.
            nodeButton.onClick.AddListener(() => {
                if(InfoUIController.Instance.IsInfoActive) return;

                // The detail coroutine fills the panel while the slide-in clip plays.
                GameManager.Instance.StartCoroutine(this.InstDetailNodes(user.ID));
            
                // Stored rather than run now, so the info for the tweet or user is added only when
                // AnimDetailSlideInComplete fires.
                m_DetailSlideInAnimCompCallBackAction = () => {
                    if (tweet.InfoEvent.ActionType == InfoActiveType.CLICK)
                        InfoUIController.Instance.OnAddInfo(tweet.InfoEvent);

                    if (user.InfoEvent.ActionType == InfoActiveType.SHOW)
                        InfoUIController.Instance.OnAddInfo(user.InfoEvent);
                };

                this.AnimDetailSlideIn();
            });

            var thumbnailImage = node.transform.GetChild(0).GetChild(2).GetComponent<Image>();
            // When ImageFileName is empty, the result of this first load is replaced by the
            // "NoImage" sprite.
            var sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", user.ImageFileName, "isUseCache", true);
            if(string.IsNullOrEmpty(user.ImageFileName))
                sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", "NoImage", "isUseCache", true);
            thumbnailImage.sprite = sprite;

            node.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = user.PersonName;
            node.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "@" + user.ID;
            node.transform.GetChild(2).GetComponent<Text>().text = tweet.Message;

            node.transform.GetChild(3).GetChild(1).GetComponent<Text>().text = tweet.Retweet.ToString();

            var likeButton = node.transform.GetChild(3).GetChild(2).GetComponent<Button>();
            var likeImage = likeButton.transform.GetChild(0).GetComponent<Image>();
            var likeCountText = likeButton.transform.GetChild(1).GetComponent<Text>();

            // Like state is stored under the key Tag + "IsClicked", and a liked tweet shows Like +
            // 1. Example: Like 12 shows 12 when not liked and 13 when liked.
            var isClicked = PlayerPrefs.GetBool(tweet.Tag + "IsClicked", false);
            likeImage.color = isClicked ? this.LikeColor : this.UnLikeColor;
            likeCountText.color = isClicked ? this.LikeColor : this.UnLikeColor;
            likeCountText.text = isClicked ? (tweet.Like + 1).ToString() : tweet.Like.ToString();

            likeButton.onClick.RemoveAllListeners();
            likeButton.onClick.AddListener(() => {
                if(InfoUIController.Instance.IsInfoActive) return;

                // The stored flag is read again on each tap because the detail panel can change
                // the same key after this node was built.
                isClicked = PlayerPrefs.GetBool(tweet.Tag + "IsClicked", false);
                if(isClicked)
                {
                    PlayerPrefs.SetBool(tweet.Tag + "IsClicked", false);
                    node.GetComponent<Animation>().Play("TwillerApp@NodeUnLike");
        
                    likeCountText.text = tweet.Like.ToString();
                }
                else
                {
                    PlayerPrefs.SetBool(tweet.Tag + "IsClicked", true);
                    node.GetComponent<Animation>().Play("TwillerApp@NodeLike");

                    likeCountText.text = (tweet.Like + 1).ToString();

                    // The CLICK_LIKE info is added each time the tweet changes to liked, and never
                    // when it is unliked.
                    if (tweet.InfoEvent.ActionType == InfoActiveType.CLICK_LIKE)
                        InfoUIController.Instance.OnAddInfo(tweet.InfoEvent);
                }
            });

            node.transform.GetChild(3).GetChild(3).GetComponent<Text>().text = tweet.Day;

            node.GetComponent<NodeUIController>().InfoEvent = tweet.InfoEvent;
            node.SetActive(true);
            // SetParent with worldPositionStays false keeps the template's local layout values
            // under the scroll content.
            node.transform.SetParent(this.ListScrollRect.content.transform, false);

            // After one frame the message text has its laid-out height, which is then added to the
            // node's minimum height.
            yield return UtilityManager.OneFrame;

            var messageRT = node.transform.GetChild(2).GetComponent<RectTransform>();
            node.GetComponent<LayoutElement>().minHeight += messageRT.sizeDelta.y;
        }

        // Stops any scrolling inertia and returns to the top once all nodes exist.
        this.ListScrollRect.StopMovement();
        this.ListScrollRect.content.anchoredPosition = Vector2.zero;
    }

    //Detail
    IEnumerator InstDetailNodes(string id)
    {
        // Fills the profile header for the given user and then lists that user's tweets from the
        // active account's timeline.
        var user = TwillerAppSceneController.TwillerUserDic[id];        

        this.DetailProfileBaseNodeTF.GetChild(1).GetChild(0).GetComponent<Text>().text = user.PersonName;
        this.DetailProfileBaseNodeTF.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "@" + user.ID;

        var thumbnailImage = this.DetailProfileBaseNodeTF.GetChild(0).GetComponent<Image>();
        var sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", user.ImageFileName, "isUseCache", true);
        if(string.IsNullOrEmpty(user.ImageFileName))
            sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", "NoImage", "isUseCache", true);
        thumbnailImage.sprite = sprite;

        // Counts over 1000 are shown in thousands with a "k". Example: 1500 becomes "1.5k", 2345
        // becomes "2.345k", and exactly 1000 stays "1000".
        var followStr = user.Follow > 1000 ? (user.Follow / 1000f).ToString() + "k" : user.Follow.ToString();
        var followerStr = user.Follower > 1000 ? (user.Follower / 1000f).ToString() + "k" : user.Follower.ToString();
        this.DetailProfileBaseNodeTF.GetChild(2).GetComponent<Text>().text = LoadManager.Instance.OnText("TwillerFollowFollower", followStr, "\n", followerStr);
    
        // The account-switch and message buttons appear only on the active account's own profile.
        if(id == TwillerAppSceneController.ActiveAccountID)
        {
            this.DetailProfileBaseNodeTF.GetChild(3).gameObject.SetActive(true);

            var accountButton = this.DetailProfileBaseNodeTF.GetChild(3).GetChild(0).GetComponent<Button>();
            accountButton.onClick.RemoveAllListeners();
            accountButton.onClick.AddListener(()=>{
                if(InfoUIController.Instance.IsInfoActive) return;

                // Both buttons fill the same select panel; only the coroutine and its title
                // differ.
                GameManager.Instance.StartCoroutine(this.InstSelectAccountNodes());
                this.AnimSelectSlideIn();
            });

            var messageButton = this.DetailProfileBaseNodeTF.GetChild(3).GetChild(1).GetComponent<Button>();
            messageButton.onClick.RemoveAllListeners();
            messageButton.onClick.AddListener(()=>{
                if(InfoUIController.Instance.IsInfoActive) return;

                GameManager.Instance.StartCoroutine(this.InstSelectDMNodes());
                this.AnimSelectSlideIn();
            });
        }
        else
        {
            this.DetailProfileBaseNodeTF.GetChild(3).gameObject.SetActive(false);
        }

        this.DetailProfileBaseNodeTF.GetComponent<NodeUIController>().InfoEvent = user.InfoEvent;

        this.DetailProfileBaseNodeTF.GetChild(4).GetComponent<Text>().text = user.Description;
        this.DetailProfileBaseNodeTF.gameObject.SetActive(true);

        // Tweets come from the active account's timeline and are filtered by author, not taken
        // from the viewed user's own list.
        var twiller = TwillerAppSceneController.TwillerListDic[TwillerAppSceneController.ActiveAccountID];

        int instNodeCount = 0;
        for (int i = 0; i < twiller.TweetList.Length; ++i)
        {
            var tweet = twiller.TweetList[i];
            if(tweet.TargetID == user.ID)
            {
                // instNodeCount counts only matching tweets, so the ad goes before the 7th, 13th
                // and so on tweet shown, whatever its index in the timeline.
                if (instNodeCount != 0 && (instNodeCount % 6 == 0))
                {
                    var adNode = GameObject.Instantiate(this.NendAdDetailBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
                    adNode.SetActive(true);
                    adNode.transform.SetParent(this.DetailScrollRect.content.transform, false);

                    yield return UtilityManager.OneFrame;

                    var adMessageRT = adNode.transform.GetChild(2).GetComponent<RectTransform>();
                    adNode.GetComponent<LayoutElement>().minHeight += adMessageRT.sizeDelta.y;
                }

                var node = GameObject.Instantiate(this.DetailBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
                node.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = user.PersonName;
                node.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "@" + user.ID;

                var thumbnailImage2 = node.transform.GetChild(0).GetComponent<Image>();
                var sprite2 = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", user.ImageFileName, "isUseCache", true);
                if(string.IsNullOrEmpty(user.ImageFileName))
                    sprite2 = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", "NoImage", "isUseCache", true);
                thumbnailImage2.sprite = sprite2;

                node.transform.GetChild(2).GetComponent<Text>().text = tweet.Message;    
                node.transform.GetChild(3).GetChild(1).GetComponent<Text>().text = tweet.Retweet.ToString();

                var likeButton = node.transform.GetChild(3).GetChild(2).GetComponent<Button>();
                var likeImage = likeButton.transform.GetChild(0).GetComponent<Image>();
                var likeCountText = likeButton.transform.GetChild(1).GetComponent<Text>();

                var isClicked = PlayerPrefs.GetBool(tweet.Tag + "IsClicked", false);
                likeImage.color = isClicked ? this.LikeColor : this.UnLikeColor;
                likeCountText.color = isClicked ? this.LikeColor : this.UnLikeColor;
                likeCountText.text = isClicked ? (tweet.Like + 1).ToString() : tweet.Like.ToString();

                likeButton.onClick.RemoveAllListeners();
                likeButton.onClick.AddListener(() => {
                    if(InfoUIController.Instance.IsInfoActive) return;

                    // This checks the flag before it is flipped, so the info is added only when
                    // the tap turns a like on.
                    if (tweet.InfoEvent.ActionType == InfoActiveType.CLICK_LIKE && !PlayerPrefs.GetBool(tweet.Tag + "IsClicked", false))
                        InfoUIController.Instance.OnAddInfo(tweet.InfoEvent);

                    isClicked = PlayerPrefs.GetBool(tweet.Tag + "IsClicked", false);
                    if(isClicked)
                    {
                        PlayerPrefs.SetBool(tweet.Tag + "IsClicked", false);
                        node.GetComponent<Animation>().Play("TwillerApp@NodeUnLike");
            
                        likeCountText.text = tweet.Like.ToString();
                        // The timeline node with the same Tag gets the new colour and count, so
                        // the two views stay in step.
                        GameManager.Instance.StartCoroutine(this.RefreshLikeUIListNodes(tweet.Tag, this.UnLikeColor, tweet.Like.ToString()));
                    }
                    else
                    {
                        PlayerPrefs.SetBool(tweet.Tag + "IsClicked", true);
                        node.GetComponent<Animation>().Play("TwillerApp@NodeLike");

                        likeCountText.text = (tweet.Like + 1).ToString();
                        GameManager.Instance.StartCoroutine(this.RefreshLikeUIListNodes(tweet.Tag, this.LikeColor, (tweet.Like + 1).ToString()));
                    }
                });

                node.transform.GetChild(3).GetChild(3).GetComponent<Text>().text = tweet.Day;
            
                node.GetComponent<NodeUIController>().InfoEvent = tweet.InfoEvent;
                node.SetActive(true);
                node.transform.SetParent(this.DetailScrollRect.content.transform, false);

                yield return UtilityManager.OneFrame;

                var messageRT = node.transform.GetChild(2).GetComponent<RectTransform>();
                node.GetComponent<LayoutElement>().minHeight += messageRT.sizeDelta.y;

                // Incremented after the ad check, so the first matching tweet never gets an ad
                // before it.
                ++instNodeCount;
            }
        }

        this.DetailScrollRect.StopMovement();
        this.DetailScrollRect.content.anchoredPosition = Vector2.zero;
    }
    //Detail End

    //Select
    IEnumerator InstSelectAccountNodes()
    {
        this.SelectTitleText.text = LoadManager.Instance.OnText("TwillerMessageAccount");

        foreach(string id in TwillerAppSceneController.TwillerUserDic.Keys)
        {
            var user = TwillerAppSceneController.TwillerUserDic[id];

            // The current active account and accounts not marked IsOwn are skipped.
            if(user.IsOwn && user.ID != TwillerAppSceneController.ActiveAccountID)
            {
                var node = GameObject.Instantiate(this.SelectBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);

                var button = node.GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(()=>{
                    if(InfoUIController.Instance.IsInfoActive) return;

                    // Switching accounts changes the shared ActiveAccountID before either view is
                    // rebuilt, so both rebuilds read the new account.
                    TwillerAppSceneController.ActiveAccountID = user.ID;

                    // The detail back button is shown and usable only when the new account is the
                    // main account.
                    this.DetailHeaderBackBtn.transform.GetChild(0).GetComponent<Image>().enabled = user.IsMainAccount;
                    this.DetailHeaderBackBtn.interactable = user.IsMainAccount;

                    // The rebuild coroutines are passed as callbacks to OnRemoveChildNode, which
                    // receives the detail and timeline content to clear first.
                    UtilityManager.Instance.OnRemoveChildNode(this.DetailScrollRect.content.transform, () => {
                        GameManager.Instance.StartCoroutine(this.InstDetailNodes(TwillerAppSceneController.ActiveAccountID));
                    });

                    UtilityManager.Instance.OnRemoveChildNode(this.ListScrollRect.content.transform, () => {
                        GameManager.Instance.StartCoroutine(this.InstListNodes());
                    });

                    this.AnimSelectSlideOut();
                });

                node.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = user.PersonName;
                node.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "@" + user.ID;

                var thumbnailImage = node.transform.GetChild(0).GetComponent<Image>();
                var sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", user.ImageFileName, "isUseCache", true);
                if(string.IsNullOrEmpty(user.ImageFileName))
                    sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", "NoImage", "isUseCache", true);
                thumbnailImage.sprite = sprite;

                node.SetActive(true);
                node.transform.SetParent(this.SelectScrollRect.content.transform, false);

                yield return UtilityManager.OneFrame;
            }
        }

        // One more frame before resetting the scroll, so the last node has been laid out.
        yield return UtilityManager.OneFrame;

        this.SelectScrollRect.StopMovement();
        this.SelectScrollRect.content.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Lists the active account's conversations that are unlocked; if the account has no DM entry,
    /// only the title is set.
    /// </summary>
    IEnumerator InstSelectDMNodes()
    {
        this.SelectTitleText.text = LoadManager.Instance.OnText("TwillerMessageMessage");

        if(!TwillerAppSceneController.TwillerDMDic.ContainsKey(TwillerAppSceneController.ActiveAccountID))
            yield break;

        var twillerDM = TwillerAppSceneController.TwillerDMDic[TwillerAppSceneController.ActiveAccountID];
        for (int i = 0; i < twillerDM.DMTalkList.Length; ++i)
        {
            var dmTalk = twillerDM.DMTalkList[i];
            // Keys starting "IS" are checked in InfoSmallDic and keys starting "IB" in InfoBigDic;
            // the talk is skipped until IsHave is true. Keys with any other prefix are always
            // shown.
            if(dmTalk.ShowInfoKey.StartsWith("IS", System.StringComparison.Ordinal) && !InfoUIController.InfoSmallDic[dmTalk.ShowInfoKey].IsHave)
                continue;

            if(dmTalk.ShowInfoKey.StartsWith("IB", System.StringComparison.Ordinal) && !InfoUIController.InfoBigDic[dmTalk.ShowInfoKey].IsHave)
                continue;
            
            // twillerDM.DMTalkList[i] is the same object as dmTalk.
            var targetUser = TwillerAppSceneController.TwillerUserDic[twillerDM.DMTalkList[i].TargetID];

            var node = GameObject.Instantiate(this.SelectBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);

            var button = node.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(()=>{
                if(InfoUIController.Instance.IsInfoActive) return; 

                // The chosen talk is stored on the scene controller, where InstDMNodes and
                // OnInputFieldEndEdit read it.
                this.DMInputGO.SetActive(dmTalk.IsShowInputField);
                TwillerAppSceneController.Instance.AcctiveTargetDMTalk = dmTalk;

                GameManager.Instance.StartCoroutine(this.InstDMNodes());
                this.AnimDMSlideIn();
            });

            node.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = targetUser.PersonName;
            node.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = "@" + targetUser.ID;

            var thumbnailImage = node.transform.GetChild(0).GetComponent<Image>();
            var sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", targetUser.ImageFileName, "isUseCache", true);
            if(string.IsNullOrEmpty(targetUser.ImageFileName))
                sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.USERS, "fileName", "NoImage", "isUseCache", true);
            thumbnailImage.sprite = sprite;

            node.SetActive(true);
            node.transform.SetParent(this.SelectScrollRect.content.transform, false);

            yield return UtilityManager.OneFrame;
        }

        this.SelectScrollRect.StopMovement();
        this.SelectScrollRect.content.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Builds the chat history for AcctiveTargetDMTalk, which must have been set by a conversation
    /// tap first.
    /// </summary>
    IEnumerator InstDMNodes()
    {
        var targetUser = TwillerAppSceneController.TwillerUserDic[TwillerAppSceneController.Instance.AcctiveTargetDMTalk.TargetID];
        this.DMTitleText.text = targetUser.PersonName + " @" + targetUser.ID;

        for(int i = 0; i < TwillerAppSceneController.Instance.AcctiveTargetDMTalk.DMMessageList.Length; ++i)
        {
            var message = TwillerAppSceneController.Instance.AcctiveTargetDMTalk.DMMessageList[i];
            // Messages use the same "IS"/"IB" unlock rule as the conversation list.
            if(message.ShowInfoKey.StartsWith("IS", System.StringComparison.Ordinal) && !InfoUIController.InfoSmallDic[message.ShowInfoKey].IsHave)
                continue;

            if(message.ShowInfoKey.StartsWith("IB", System.StringComparison.Ordinal) && !InfoUIController.InfoBigDic[message.ShowInfoKey].IsHave)
                continue;

            // Yielding the nested coroutine runs it to the end before the next message, so bubbles
            // are added in order, at least one frame apart.
            yield return this.InstDMMessageNode(message.Message, message.IsOwn, false, message.InfoEvent);
        }

        yield return UtilityManager.OneFrame;

        this.DMScrollRect.StopMovement();
        this.DMScrollRect.content.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// Creates one chat bubble; isOwn picks the right-side style, and isPost also scrolls the chat
    /// down to the new bubble.
    /// </summary>
    IEnumerator InstDMMessageNode(string message, bool isOwn, bool isPost, InfoEventClass infoEvent = null)
    {
        var node = GameObject.Instantiate(this.DMBaseNodeRT.gameObject, Vector3.zero, Quaternion.identity);
        var nodeBkImage = node.transform.GetChild(0).GetComponent<Image>();
        var text = nodeBkImage.transform.GetChild(0).GetComponent<Text>();
        // Text is wrapped to the width budget less four font sizes. Example: with a font size of
        // 40 and a budget of 982, the limit is 982 - 160 = 822.
        text.text = UtilityManager.Instance.FormatStringsToLimitWidth(message, m_DMFontSize, m_ContentWidth - (m_DMFontSize * 4.0f));

        if (isOwn)
        {
            nodeBkImage.color = this.RightDMNodeColor;
            text.color = Color.white;
            // (-1,1,1) mirrors the bubble to the right side; mirroring the text as well flips it
            // back, so it reads normally.
            text.transform.localScale = Vector3.one - Vector3.right * 2.0f;
            node.transform.localScale = Vector3.one - Vector3.right * 2.0f;
        }
        else
        {
            nodeBkImage.color = this.LeftDMNodeColor;
            text.color = this.LeftDMNodeTextColor;
            // Scales are set for both cases because the template's own scale could be either.
            text.transform.localScale = Vector3.one;
            node.transform.localScale = Vector3.one;
        }

        node.transform.SetParent(this.DMScrollRect.content.transform, false);

        // The default null argument leaves the template's InfoEvent unchanged.
        if(infoEvent != null)
            node.GetComponent<NodeUIController>().InfoEvent = infoEvent;

        var nodeRT = node.GetComponent<RectTransform>();
        var nodeFontRT = node.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();

        node.SetActive(true);
        
        yield return UtilityManager.OneFrame;

        // Height is the laid-out text height plus one font size of padding. Example: 120 + 40 =
        // 160, while the width stays the template's.
        nodeRT.sizeDelta = new Vector2(DMBaseNodeRT.sizeDelta.x, nodeFontRT.sizeDelta.y + m_DMFontSize);
        
        if(isPost)
        {
            yield return UtilityManager.OneFrame;
            
            // isPost never changes inside the loop, so the loop ends only at the break.
            while(isPost)
            {
                // Moves the content up 10 units a frame until its scroll offset reaches content
                // height minus viewport height. Example: content 1500 and viewport 1000 from an
                // offset of 0 take 50 frames to reach 500.
                if(this.DMScrollRect.content.sizeDelta.y - this.DMScrollRect.GetComponent<RectTransform>().rect.height <= this.DMScrollRect.content.anchoredPosition.y)
                    break;

                this.DMScrollRect.content.anchoredPosition += Vector2.up * 10.0f;
                yield return UtilityManager.OneFrame;
            }

            Utility.Log("ScroolDown end!");
        }
    }

    /// <summary>
    /// Finds the timeline node named nodeTag and sets its like colour and count, stopping at the
    /// first match.
    /// </summary>
    IEnumerator RefreshLikeUIListNodes(string nodeTag, Color likeColor, string likeCount)
    {
        foreach(Transform node in this.ListScrollRect.content)
        {
            if(string.Equals(node.gameObject.name, nodeTag))
            {
                var likeButton = node.GetChild(3).GetChild(2);
                var likeImage = likeButton.GetChild(0).GetComponent<Image>();
                var likeCountText = likeButton.GetChild(1).GetComponent<Text>();

                likeImage.color = likeColor;
                likeCountText.text = likeCount;
                likeCountText.color = likeColor;

                break;
            }

            // Each non-matching node costs one frame, so a node at position n is updated about n
            // frames later.
            yield return UtilityManager.OneFrame;
        }
    }
    //Select End

    public IEnumerator OnInstListNodes()
    {
        yield return this.InstListNodes();

        HomeCanvasController.Instance.OnPlayAnimZoomOut();

        yield return UtilityManager.OneFrame;

        // Each step waits one frame before the next, and the scroll reset after the scale-in
        // repeats the one at the end of InstListNodes.
        TwillerAppCanvasController.Instance.OnAnimScaleIn();

        yield return UtilityManager.OneFrame;

        this.ListScrollRect.StopMovement();
        this.ListScrollRect.content.anchoredPosition = Vector2.zero;
        
        // The close button slides in last, once the list is in place.
        CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
    }
    #endregion

	#region Public Methods
    /// <summary>
    /// Like the other button handlers, this does nothing while an info view is active.
    /// </summary>
    public void OnClickBackList()
    {
        if(InfoUIController.Instance.IsInfoActive) return;
        
        TwillerAppCanvasController.Instance.AnimDetailSlideOut();
    }

    public void OnClickMypage()
    {
        if(InfoUIController.Instance.IsInfoActive) return;
        
        // No slide-in callback is set on this path, so AnimDetailSlideInComplete adds no info.
        GameManager.Instance.StartCoroutine(TwillerAppCanvasController.Instance.InstDetailNodes(TwillerAppSceneController.ActiveAccountID));
        TwillerAppCanvasController.Instance.AnimDetailSlideIn();
    }
    
    public void OnClickBackMyPage()
    {
        if(InfoUIController.Instance.IsInfoActive) return;
        
        TwillerAppCanvasController.Instance.AnimSelectSlideOut();
    }

    public void OnClickBackDM()
    {
        if(InfoUIController.Instance.IsInfoActive) return;
        
        TwillerAppCanvasController.Instance.AnimDMSlideOut();
    }

    /// <summary>
    /// Posts the typed text as the player's bubble, clears the field, then starts one set of
    /// replies: the first reply entry with a matching trigger word, or ReplyAbsolutelyDM if none
    /// matches.
    /// </summary>
    public void OnInputFieldEndEdit(Text text)
    {
        Debug.Log("@->OnInputFieldEndEdit");
        if (text.text.Length > 0)
        {
            var inputStr = text.text;

            // The bubble coroutine and the reply coroutine run at the same time; the reply's
            // real-time delay normally lets the posted bubble appear first.
            GameManager.Instance.StartCoroutine(this.InstDMMessageNode(inputStr, true, true));
            text.text = string.Empty;

            bool isReply = false;
            foreach(var replydm in TwillerAppSceneController.Instance.AcctiveTargetDMTalk.DMReplyMessageList)
            {
                foreach(var triggerWord in replydm.TriggerWordList)
                {
                    // The length check is needed because Contains("") is true, so an empty trigger
                    // word would otherwise match every input.
                    if (inputStr.Contains(triggerWord) && triggerWord.Length > 0)
                    {
                        isReply = true;
                        // Only the first entry with any matching word replies; the breaks stop all
                        // further searching.
                        GameManager.Instance.StartCoroutine(this.SendReplyDM(replydm.ReplyMessageList, replydm.ReplayDelayTime, replydm.InfoEvent));
                        break;
                    }

                    if (isReply) break;
                }
                
                if (isReply) break;
            }
            
            if(!isReply)
            {
                var replyAbsolutelyMessage = TwillerAppSceneController.Instance.AcctiveTargetDMTalk.ReplyAbsolutelyDM;
                GameManager.Instance.StartCoroutine(this.SendReplyDM(replyAbsolutelyMessage.ReplyMessageList, replyAbsolutelyMessage.ReplayDelayTime, replyAbsolutelyMessage.InfoEvent));
            }
        }
        else if(text.text.Length == 0)
        {
            Utility.Log("Main Input Empty:" + text.text);
        }
    }

    /// <summary>
    /// Adds each reply after waiting delayTime real seconds, so it is not affected by
    /// Time.timeScale. Example: three replies with a delay of 2 arrive about 2, 4 and 6 seconds
    /// later, plus the frames spent scrolling.
    /// </summary>
    IEnumerator SendReplyDM(string[] replyStrs, float delayTime, InfoEventClass infoEvent)
    {
        for(int i = 0; i < replyStrs.Length; ++i)
        {
            yield return new WaitForSecondsRealtime(delayTime);
            yield return this.InstDMMessageNode(replyStrs[i], false, true, infoEvent);
        }

        yield return UtilityManager.OneFrame;
    }
    #endregion

    #region Animation Events
    /// <summary>
    /// Public because OnInstListNodes calls it through Instance to open the app.
    /// </summary>
    public void OnAnimScaleIn()
    {
        UIAnimation.Play("TwillerApp@ScaleIn");
    }

    public void OnAnimScaleOut()
    {
        UIAnimation.Play("TwillerApp@ScaleOut");
    }

    void AnimDetailSlideIn()
    {
        UIAnimation.Play("TwillerApp@DetailSlideIn");
    }

    void AnimDetailSlideOut()
    {
        UIAnimation.Play("TwillerApp@DetailSlideOut");
    }

    void AnimSelectSlideIn()
    {
        UIAnimation.Play("TwillerApp@SelectSlideIn");
    }

    void AnimSelectSlideOut()
    {
        UIAnimation.Play("TwillerApp@SelectSlideOut");
    }

    void AnimDMSlideIn()
    {
        UIAnimation.Play("TwillerApp@DMSlideIn");
    }

    void AnimDMSlideOut()
    {
        UIAnimation.Play("TwillerApp@DMSlideOut");
    }
    #endregion

    #region Animation Complete Events
    /// <summary>
    /// When the app finishes opening, the current event's app info is added if its action type is
    /// CLICK or SHOW.
    /// </summary>
    void AnimScaleInComplete()
    {
        var appData = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
        if(appData.InfoEvent.ActionType == InfoActiveType.CLICK || appData.InfoEvent.ActionType == InfoActiveType.SHOW)
            InfoUIController.Instance.OnAddInfo(appData.InfoEvent);
    }

    void AnimScaleOutComplete()
    {
        // Marks the scene as closed once the closing clip ends.
        TwillerAppSceneController.IsSceneActive = false;
    }

    void AnimDetailSlideInComplete()
    {
        // The action runs once and is then cleared, so a later slide-in without a new tap adds
        // nothing.
        if(m_DetailSlideInAnimCompCallBackAction != null)
        {
            m_DetailSlideInAnimCompCallBackAction();
            m_DetailSlideInAnimCompCallBackAction = null;
        }
    }

    void AnimDetailSlideOutComplete()
    {
        // Removes the detail clones so the next InstDetailNodes starts from an empty list.
        UtilityManager.Instance.OnRemoveChildNode(this.DetailScrollRect.content.transform);
    }

    void AnimSelectSlideInComplete()
    {
        // Once the select panel has slid in over it, the detail panel is deactivated.
        this.DetailParentRT.gameObject.SetActive(false);
    }

    void AnimSelectSlideOutComplete()
    {
        // Removes the select clones so the account and conversation lists do not pile up between
        // openings.
        UtilityManager.Instance.OnRemoveChildNode(this.SelectScrollRect.content.transform);
    }

    void AnimDMSlideInComplete()
    {
    }

    void AnimDMSlideOutComplete()
    {
        // Removes the chat bubbles and resets the scroll to the top, so the next conversation
        // starts fresh.
        UtilityManager.Instance.OnRemoveChildNode(this.DMScrollRect.content.transform);
        this.DMScrollRect.StopMovement();
        this.DMScrollRect.content.anchoredPosition = Vector2.zero;
    }
    #endregion
}
