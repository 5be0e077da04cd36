/*
 * Builds and animates a photo-feed screen and a per-user detail screen inside an in-app canvas.
 * OnInstListNode clones hidden template nodes into a header, thumbnail and footer for every post
 * in the scene data, with an ad node before every sixth post, then scales the canvas in. Clicking
 * a list header runs InstDetailNode, which fills the profile block, builds the same node sequence
 * for that user's posts under the detail parent and slides the panel in. Like state lives in
 * PlayerPrefs under each post's Tag, and a like toggled in the detail view is copied onto the list
 * footer whose object name is that Tag. Animation-event methods at the end finish each transition:
 * they queue info popups, mark the scene inactive, or clear the detail nodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solleren
{
    //========================================================================================
    //
    //  InstoglamAppのCanvasのUIを更新するクラス
    //
    //========================================================================================
    public class InstoglamAppCanvasController : BaseCanvasControllerBehaviour<InstoglamAppCanvasController>
    {
        //=============================================================
        //  シリアライズ変数
        //=============================================================
        [SerializeField] private RectTransform ContentRT = default;

        /* List */
        [Header("List")]
        [SerializeField] private RectTransform ListNodeParentRT = default;
        /// <summary>
        /// Its content children are scanned by RefreshLikeUIListNodes to find list footers by
        /// object name.
        /// </summary>
        [SerializeField] private ScrollRect ListScrollRect = default;
        [SerializeField] private RectTransform ListHeaderBaseNodeRT = default;
        [SerializeField] private RectTransform ListThumbnailBaseNodeRT = default;
        [SerializeField] private RectTransform ListFooterBaseNodeRT = default;
        /// <summary>
        /// Tint of the like icon. GoodColor is used when the post is liked and UnGoodColor when it
        /// is not, both on first build and on every toggle.
        /// </summary>
        [SerializeField] private Color GoodColor = default;
        [SerializeField] private Color UnGoodColor = default;

        /* Detail */
        [Header("Detail")]
        [SerializeField] private RectTransform DetailParentRT = default;
        [SerializeField] private ScrollRect DetailScrollRect = default;
        [SerializeField] private RectTransform DetailNodeParentRT = default;
        [SerializeField] private Text DetailTitleText = default;
        [SerializeField] private RectTransform DetailProfileBaseNodeRT = default;
        [SerializeField] private RectTransform DetailHeaderBaseNodeRT = default;
        [SerializeField] private RectTransform DetailThumbnailBaseNodeRT = default;
        [SerializeField] private RectTransform DetailFooterBaseNodeRT = default;

        /* Ad */
        [Header("Ad")]
        [SerializeField] private Transform NendAdBaseNodeTF = default;

        //=============================================================
        //  ローカル変数
        //============================================================= 
        private static Animation UIAnimation;

        /// <summary>
        /// Counts the posts built since the last reset and drives ad insertion. OnInstListNode and
        /// InstDetailNode set it to 0 before building, so each build counts its own ads from
        /// scratch.
        /// </summary>
        private int instPostListNodeCount;
        /// <summary>
        /// Set by InstDetailNode just before the slide-in starts. AnimDetailSlideInComplete runs it
        /// and then clears it, so it fires once per slide-in.
        /// </summary>
        private static System.Action m_DetailSlideInAnimCompCallBackAction;

        protected override void Awake()
        {
            // Runs the base setup before InitAwake reaches this object through Instance.
            base.Awake();

            /* Instance */
            InstoglamAppCanvasController.Instance.InitAwake();
        }
        /// <summary>
        /// InitStart runs in Start, so the templates are hidden only after every Awake has
        /// finished.
        /// </summary>
        private void Start()
        {
            /* Instance */
            InstoglamAppCanvasController.Instance.InitStart();
        }

        private void InitAwake()
        {
            // Static, so the Play helpers work through the class. Every clip name played below
            // must exist on this Animation component.
            UIAnimation = GetComponent<Animation>();

            // The content stays invisible at zero scale until the ScaleIn clip runs.
            InstoglamAppCanvasController.Instance.ContentRT.localScale = Vector3.zero;

            // Anchors of min (1,0) and max (2,1) place the detail panel exactly one parent width
            // to the right, off-screen, until it is moved in.
            InstoglamAppCanvasController.Instance.DetailParentRT.anchorMin = Vector2.right;
            InstoglamAppCanvasController.Instance.DetailParentRT.anchorMax = Vector2.right + Vector2.one;

            // A static field outlives the instance, so this drops any callback left from an
            // earlier instance.
            m_DetailSlideInAnimCompCallBackAction = null;
        }
        private void InitStart()
        {
            /* BaseNodeの非表示 */
            InstoglamAppCanvasController.Instance.ListHeaderBaseNodeRT.gameObject.name = "BaseNode";
            // The templates are hidden. A clone of an inactive object is also inactive, which is
            // why InstPostListNode activates every clone after parenting it.
            InstoglamAppCanvasController.Instance.ListHeaderBaseNodeRT.gameObject.SetActive(false);
            InstoglamAppCanvasController.Instance.ListThumbnailBaseNodeRT.gameObject.name = "BaseNode";
            InstoglamAppCanvasController.Instance.ListThumbnailBaseNodeRT.gameObject.SetActive(false);
            InstoglamAppCanvasController.Instance.ListFooterBaseNodeRT.gameObject.name = "BaseNode";
            InstoglamAppCanvasController.Instance.ListFooterBaseNodeRT.gameObject.SetActive(false);

            InstoglamAppCanvasController.Instance.DetailProfileBaseNodeRT.gameObject.name = "BaseNode";
            InstoglamAppCanvasController.Instance.DetailProfileBaseNodeRT.gameObject.SetActive(false);
            InstoglamAppCanvasController.Instance.DetailHeaderBaseNodeRT.gameObject.name = "BaseNode";
            InstoglamAppCanvasController.Instance.DetailHeaderBaseNodeRT.gameObject.SetActive(false);
            InstoglamAppCanvasController.Instance.DetailThumbnailBaseNodeRT.gameObject.name = "BaseNode";
            InstoglamAppCanvasController.Instance.DetailThumbnailBaseNodeRT.gameObject.SetActive(false);
            InstoglamAppCanvasController.Instance.DetailFooterBaseNodeRT.gameObject.name = "BaseNode";
            InstoglamAppCanvasController.Instance.DetailFooterBaseNodeRT.gameObject.SetActive(false);

            InstoglamAppCanvasController.Instance.NendAdBaseNodeTF.gameObject.name = "BaseNode";
            InstoglamAppCanvasController.Instance.NendAdBaseNodeTF.gameObject.SetActive(false);
        }

        /// <summary>
        /// Coroutine that builds the nodes for each post in order: an optional ad, then header,
        /// thumbnail and footer, all under nodeParentRT. isButtonEnable is true for the main list,
        /// where headers open the detail view. It is false for the detail view, where headers get
        /// no handlers and like toggles are copied back to the list. A frame is yielded after each
        /// ad and each footer so text heights can be read.
        /// </summary>
        private IEnumerator InstPostListNode(InstoglamAppPostClass[] postList, RectTransform nodeParentRT, RectTransform HeaderBaseNodeRT, RectTransform thumbnailRT, RectTransform footerRT, bool isButtonEnable)
        {
            /* ListNodeの生成 */
            for (int i = 0; i < postList.Length; i++)
            {
                /* AdNodeの生成 */
                if (instPostListNodeCount != 0 && instPostListNodeCount % 6 == 0)
                {
                    // The ad appears when the count is a nonzero multiple of 6. With 14 posts, the
                    // count is 6 before the 7th post and 12 before the 13th, so two ads are
                    // inserted and none comes before the first post.
                    GameObject adNode = Instantiate(InstoglamAppCanvasController.Instance.NendAdBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
                    adNode.transform.SetParent(nodeParentRT.transform, false);
                    adNode.SetActive(true);

                    // Waits one frame so the layout can size the ad's message (child 4) before its
                    // height is read. The height is added with +=, so the template's base
                    // minHeight is kept.
                    yield return UtilityManager.OneFrame;
                    RectTransform adMessageRT = adNode.transform.GetChild(4).GetComponent<RectTransform>();
                    adNode.GetComponent<LayoutElement>().minHeight += adMessageRT.sizeDelta.y;
                }

                InstoglamAppPostClass instoglamPost = postList[i];
                InstoglamAppUserClass userData = InstoglamAppSceneController.UserDic[instoglamPost.UserID];

                /* Headerの生成 */
                GameObject headerNode = Instantiate(HeaderBaseNodeRT.gameObject, Vector3.zero, Quaternion.identity);

                // Only headers built with isButtonEnable true get click handlers.
                if (isButtonEnable)
                {
                    // Child 0 (icon) and child 1 (name) both open this user's detail. userData and
                    // instoglamPost are declared inside the loop body, so each closure keeps its
                    // own post.
                    Button headerNodeButton1 = headerNode.transform.GetChild(0).GetComponent<Button>();
                    headerNodeButton1.onClick.RemoveAllListeners();
                    headerNodeButton1.onClick.AddListener(() =>
                    {
                        // Clicks are ignored while an info popup is active. A CLICK-type info
                        // event for the post is queued after the detail starts opening.
                        if (InfoUIController.Instance.IsInfoActive) return;

                        OnClickPostList(userData.ID);

                        /* Info */
                        if (instoglamPost.InfoEvent.ActionType == InfoActiveType.CLICK) InfoUIController.Instance.OnAddInfo(instoglamPost.InfoEvent);
                    });
                    Button headerNodeButton2 = headerNode.transform.GetChild(1).GetComponent<Button>();
                    headerNodeButton2.onClick.RemoveAllListeners();
                    headerNodeButton2.onClick.AddListener(() =>
                    {
                        if (InfoUIController.Instance.IsInfoActive) return;

                        OnClickPostList(userData.ID);

                        /* Info */
                        if (instoglamPost.InfoEvent.ActionType == InfoActiveType.CLICK) InfoUIController.Instance.OnAddInfo(instoglamPost.InfoEvent);
                    });
                }

                // Child 1 of the header carries both the Button wired above and the Text showing
                // the user ID.
                Text headerNodeText = headerNode.transform.GetChild(1).GetComponent<Text>();
                headerNodeText.text = userData.ID;

                // OnGetSprite takes its arguments as alternating name/value pairs in an object
                // array.
                Sprite sprite = LoadManager.Instance.OnGetSprite
                                (
                                new object[]
                                {
                                    "spriteType", SpriteType.USERS,
                                    "fileName", userData.ImageFileName,
                                    "isUseCache", true
                                }
                                );
                Image headerNodeImage = headerNode.transform.GetChild(0).GetComponent<Image>();
                headerNodeImage.sprite = sprite;
                headerNode.transform.SetParent(nodeParentRT.transform, false);
                headerNode.SetActive(true);

                /* Thumbnailの生成 */
                GameObject thumbnailNode = Instantiate(thumbnailRT.gameObject, Vector3.zero, Quaternion.identity);

                Sprite thumbnailSprite = LoadManager.Instance.OnGetSprite
                                (
                                new object[]
                                {
                                    "spriteType", SpriteType.INSTOGLAM,
                                    "fileName", instoglamPost.ImageFileName,
                                    "isUseCache", true
                                }
                                );
                // The width is treated as a fixed 1098 and the height follows the texture's aspect
                // ratio. A 1080x1350 texture gives 1098 * 1.25 = 1372.5.
                thumbnailNode.GetComponent<LayoutElement>().minHeight = 1098 * ((float)thumbnailSprite.texture.height / (float)thumbnailSprite.texture.width);
                Image thumbnailNodeImage = thumbnailNode.GetComponent<Image>();
                thumbnailNodeImage.sprite = thumbnailSprite;
                thumbnailNode.transform.SetParent(nodeParentRT.transform, false);
                thumbnailNode.SetActive(true);
                
                /* Footerの生成 */
                GameObject footerNode = Instantiate(footerRT.gameObject, Vector3.zero, Quaternion.identity);

                Button footerGoodButton = footerNode.transform.GetChild(0).GetComponent<Button>();
                Image footerGoodImage = footerGoodButton.transform.GetChild(0).GetComponent<Image>();
                Text footerGoodText = footerGoodButton.transform.GetChild(1).GetComponent<Text>();
                // The liked flag is stored under Tag + "IsClicked". The post's Good count itself
                // never changes: a liked post shows Good + 1, so Good = 41 shows 42 when liked and
                // 41 when not.
                bool isClicked = PlayerPrefs.GetBool(instoglamPost.Tag + "IsClicked", false);
                footerGoodImage.color = isClicked ? InstoglamAppCanvasController.Instance.GoodColor : InstoglamAppCanvasController.Instance.UnGoodColor; 
                footerGoodText.text = isClicked ? LoadManager.Instance.OnText("InstoglamLike", (instoglamPost.Good + 1).ToString()) : LoadManager.Instance.OnText("InstoglamLike", instoglamPost.Good.ToString());
                {//* Button
                /* Footerのボタン1 */
                footerGoodButton.onClick.RemoveAllListeners();
                // The handler re-reads the stored flag instead of trusting the captured one. A
                // toggle made on the other copy of the same post (list or detail) is therefore
                // respected.
                footerGoodButton.onClick.AddListener(() =>
                {
                   if (InfoUIController.Instance.IsInfoActive) return;

                    /* Info */
                    if (instoglamPost.InfoEvent.ActionType == InfoActiveType.GOOD) InfoUIController.Instance.OnAddInfo(instoglamPost.InfoEvent);

                    /* IsClickedの取得 */
                    isClicked = PlayerPrefs.GetBool(instoglamPost.Tag + "IsClicked", false);
                    if (isClicked)
                    {
                        /* Goodの更新（-1）, IsClickedをfalseに更新 */
                        PlayerPrefs.SetBool(instoglamPost.Tag + "IsClicked", false);

                        // The footer's Animation component must contain the NodeUnGood and
                        // NodeGood clips.
                        footerNode.GetComponent<Animation>().Play("InstoglamApp@NodeUnGood");

                        string footerGoodText1 = LoadManager.Instance.OnText("InstoglamLike", instoglamPost.Good.ToString());
                        footerGoodText.text = footerGoodText1;
                        // Only detail-view footers push their new color and text to the list
                        // footer with the same Tag. The coroutine runs on GameManager's
                        // MonoBehaviour. A list toggle needs no push, because the detail view is
                        // rebuilt from PlayerPrefs every time it opens.
                        if (!isButtonEnable) GameManager.Instance.StartCoroutine(InstoglamAppCanvasController.Instance.RefreshLikeUIListNodes(instoglamPost.Tag, InstoglamAppCanvasController.Instance.UnGoodColor, footerGoodText1));
                    }
                    else
                    {
                        /* Goodの更新（+1）, IsClickedをtrueに更新 */
                        PlayerPrefs.SetBool(instoglamPost.Tag + "IsClicked", true);

                        footerNode.GetComponent<Animation>().Play("InstoglamApp@NodeGood");

                        string footerGoodText2 = LoadManager.Instance.OnText("InstoglamLike", (instoglamPost.Good + 1).ToString());
                        footerGoodText.text = footerGoodText2;
                        if (!isButtonEnable) GameManager.Instance.StartCoroutine(InstoglamAppCanvasController.Instance.RefreshLikeUIListNodes(instoglamPost.Tag, InstoglamAppCanvasController.Instance.GoodColor, footerGoodText2));                        
                    }
                    });
                }
                /* Footerの情報にInfoを付与 */
                NodeUIController nodeController = footerNode.GetComponent<NodeUIController>();
                // Hands the post's info event to the footer's NodeUIController.
                nodeController.InfoEvent = instoglamPost.InfoEvent;

                Text footerCommentText = footerNode.transform.GetChild(1).GetComponent<Text>();
                footerCommentText.text = string.Empty;
                // Joins the comments with newlines and bolds each commenter ID with rich-text
                // tags. Two comments give "<b>a</b>  hi\n<b>b</b>  yo". An empty CommentList
                // leaves the text empty.
                for (int j = 0; j < instoglamPost.CommentList.Length; j++)
                {
                    footerCommentText.text += j == 0 ? string.Empty : "\n";
                    InstoglamAppCommentListClass instoglamCommentList = instoglamPost.CommentList[j];
                    footerCommentText.text += "<b>" + instoglamCommentList.ID + "</b>" + "  " + instoglamCommentList.Comment;
                }

                Text footerDateText = footerNode.transform.GetChild(2).GetComponent<Text>();
                footerDateText.text = instoglamPost.Day;
                footerNode.transform.SetParent(nodeParentRT.transform, false);
                footerNode.SetActive(true);
                // The footer takes the post Tag as its name so RefreshLikeUIListNodes can find it.
                // Only the first node with a given name is ever updated.
                footerNode.gameObject.name = instoglamPost.Tag;

                // Lets the comment text get its laid-out height before that height is added to the
                // footer's minHeight.
                yield return UtilityManager.OneFrame;
                RectTransform footerMessageRT = footerNode.transform.GetChild(1).GetComponent<RectTransform>();
                footerNode.GetComponent<LayoutElement>().minHeight += footerMessageRT.sizeDelta.y;
                // The count goes up only after all of a post's nodes exist, so the ad check at the
                // top of the loop sees completed posts.
                instPostListNodeCount++;
            }
        }

        /// <summary>
        /// Coroutine that shows one user's profile and posts. The posts are filtered in two passes:
        /// the first counts the matches, the second fills an array of exactly that size. Posts keep
        /// their PostList order, and a user with no posts gets a zero-length array and only the
        /// profile.
        /// </summary>
        private IEnumerator InstDetailNode(string id)
        {
            /* PostListの更新 */
            int postCount = 0;
            foreach (InstoglamAppPostClass instoglamPost in InstoglamAppSceneController.InstoglamAppData.PostList)
            {
                if (string.Equals(instoglamPost.UserID, id))
                {
                    postCount++;
                }
            }

            InstoglamAppPostClass[] postList = new InstoglamAppPostClass[postCount];
            int addCount = 0;
            for (int i = 0; i < InstoglamAppSceneController.InstoglamAppData.PostList.Length; i++)
            {
                InstoglamAppPostClass instoglamPost = InstoglamAppSceneController.InstoglamAppData.PostList[i];

                if (string.Equals(instoglamPost.UserID, id))
                {
                    postList[addCount] = instoglamPost;
                    addCount++;
                }
            }

            /* Profileの更新 */
            InstoglamAppUserClass userData = InstoglamAppSceneController.UserDic[id];
            DetailTitleText.text = userData.ID;

            // The profile template is filled and shown directly, not cloned, so each open
            // overwrites its children 1, 0, 2 and 3.
            Text profileName = InstoglamAppCanvasController.Instance.DetailProfileBaseNodeRT.GetChild(1).GetComponent<Text>();
            profileName.text = userData.PersonName;

            Sprite sprite = LoadManager.Instance.OnGetSprite
                            (
                            new object[]
                            {
                                "spriteType", SpriteType.USERS,
                                "fileName", userData.ImageFileName,
                                "isUseCache", true
                            }
                            );
            Image profileImage = InstoglamAppCanvasController.Instance.DetailProfileBaseNodeRT.GetChild(0).GetComponent<Image>();
            profileImage.sprite = sprite;

            Text profileFollowFollower = InstoglamAppCanvasController.Instance.DetailProfileBaseNodeRT.GetChild(2).GetComponent<Text>();
            // Counts above 1000 are shown in thousands via float division plus "k". 1500 gives
            // "1.5k" and 2000 gives "2k", while exactly 1000 stays "1000".
            string followStr = userData.Follow > 1000 ? (float)userData.Follow / 1000 + "k" : userData.Follow.ToString();
            string followerStr = userData.Follower > 1000 ? (float)userData.Follower / 1000 + "k" : userData.Follower.ToString();
            // OnText formats the "InstoglamFollowFollower" text with the follow count, a newline
            // and the follower count.
            profileFollowFollower.text = LoadManager.Instance.OnText("InstoglamFollowFollower", followStr, "\n", followerStr);

            Text profileDescription = InstoglamAppCanvasController.Instance.DetailProfileBaseNodeRT.GetChild(3).GetComponent<Text>();
            profileDescription.text = userData.Description;

            InstoglamAppCanvasController.Instance.DetailProfileBaseNodeRT.gameObject.SetActive(true);

            /* ListNodeの生成 */
            instPostListNodeCount = 0;
            // Yielding the nested coroutine waits for all detail nodes to be built. Passing false
            // leaves the headers inert and turns on like mirroring.
            yield return InstPostListNode(postList, InstoglamAppCanvasController.Instance.DetailNodeParentRT, InstoglamAppCanvasController.Instance.DetailHeaderBaseNodeRT, InstoglamAppCanvasController.Instance.DetailThumbnailBaseNodeRT, InstoglamAppCanvasController.Instance.DetailFooterBaseNodeRT, false);

            yield return UtilityManager.OneFrame;
            // After a further frame for layout, the scroll is stopped and moved back to the top,
            // so a reopened detail does not keep an old position.
            DetailScrollRect.StopMovement();
            DetailNodeParentRT.anchoredPosition = Vector2.zero;

            yield return UtilityManager.OneFrame;
            // The SHOW info event is only stored here, so it appears after the slide-in finishes
            // rather than while the panel is moving.
            m_DetailSlideInAnimCompCallBackAction = () =>
            {
                /* Info */
                if (userData.InfoEvent.ActionType == InfoActiveType.SHOW) InfoUIController.Instance.OnAddInfo(userData.InfoEvent);
            };
            InstoglamAppCanvasController.Instance.AnimDetailSlideIn();
        }

        /// <summary>
        /// Walks the list content in child order and yields a frame after each child whose name
        /// does not match. A footer at position n therefore updates after n frames. The walk stops
        /// at the first match. Child 0 is the like button, and its children 0 and 1 are the icon
        /// and the text, the same layout InstPostListNode builds.
        /// </summary>
        private IEnumerator RefreshLikeUIListNodes(string nodeTag, Color likeColor, string likeCount)
        {
            foreach (Transform node in InstoglamAppCanvasController.Instance.ListScrollRect.content)
            {
                if (string.Equals(node.gameObject.name, nodeTag))
                {
                    Transform goodButton = node.transform.GetChild(0);
                    Image goodImage = goodButton.GetChild(0).GetComponent<Image>();
                    goodImage.color = likeColor;

                    Text goodText = goodButton.GetChild(1).GetComponent<Text>();
                    goodText.text = likeCount;

                    break;
                }
                yield return UtilityManager.OneFrame;
            }
        }

        /// <summary>
        /// Public coroutine entry that builds the whole feed with header buttons enabled. It then
        /// zooms the home screen out, scales this canvas in, resets the scroll and slides in the
        /// shared close button, waiting a frame between steps.
        /// </summary>
        public IEnumerator OnInstListNode()
        {
            /* ListNodeの生成 */
            instPostListNodeCount = 0;
            // Resetting the counter above makes ads fall after every sixth post of the full
            // PostList.
            yield return InstPostListNode(InstoglamAppSceneController.InstoglamAppData.PostList, InstoglamAppCanvasController.Instance.ListNodeParentRT, InstoglamAppCanvasController.Instance.ListHeaderBaseNodeRT, InstoglamAppCanvasController.Instance.ListThumbnailBaseNodeRT, InstoglamAppCanvasController.Instance.ListFooterBaseNodeRT, true);
            HomeCanvasController.Instance.OnPlayAnimZoomOut();

            yield return UtilityManager.OneFrame;
            InstoglamAppCanvasController.Instance.OnAnimScaleIn();

            yield return UtilityManager.OneFrame;
            // Stops any scroll motion and moves the list back to the top once the nodes and
            // scale-in have had a frame.
            ListScrollRect.StopMovement();
            ListNodeParentRT.anchoredPosition = Vector2.zero;

            CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
        }

        /// <summary>
        /// Back action from the detail view, blocked while an info popup is active. The slide-out's
        /// completion event deletes the detail nodes.
        /// </summary>
        public void OnClickMoveList()
        {
            if (InfoUIController.Instance.IsInfoActive) return;

            InstoglamAppCanvasController.Instance.AnimDetailSlideOut();
        }

        /// <summary>
        /// Called by list header handlers, with the same info guard. The coroutine runs on
        /// GameManager's MonoBehaviour, not on this object.
        /// </summary>
        public void OnClickPostList(string id)
        {
            if (InfoUIController.Instance.IsInfoActive) return;

            GameManager.Instance.StartCoroutine(InstDetailNode(id));
        }

        /// <summary>
        /// Plays the named clips on UIAnimation. Their completion methods below are animation
        /// events, so they run only if the clips call them.
        /// </summary>
        public void OnAnimScaleIn()
        {
            UIAnimation.Play("InstoglamApp@ScaleIn");
        }
        public void OnAnimScaleOut()
        {
            UIAnimation.Play("InstoglamApp@ScaleOut");
        }

        private void AnimDetailSlideIn()
        {
            UIAnimation.Play("InstoglamApp@DetailSlideIn");
        }
        private void AnimDetailSlideOut()
        {
            UIAnimation.Play("InstoglamApp@DetailSlideOut");
        }

        /* UIAnimationEvent（アニメーションが終わった時のイベント） */
        private void AnimScaleInComplete()
        {
            /* AppInfoの実装 */
            AppClass homeData = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
            // When the ScaleIn clip ends, looks up this app's home data for the current game event
            // and queues its info if the type is CLICK or SHOW.
            if (homeData.InfoEvent.ActionType == InfoActiveType.CLICK || homeData.InfoEvent.ActionType == InfoActiveType.SHOW) InfoUIController.Instance.OnAddInfo(homeData.InfoEvent);
        }
        /// <summary>
        /// When the ScaleOut clip ends, the scene is marked inactive.
        /// </summary>
        private void AnimScaleOutComplete()
        {
            /* Scene終了フラグ */
            InstoglamAppSceneController.IsSceneActive = false;
        }
        /// <summary>
        /// Runs the callback stored by InstDetailNode once and clears it. A slide-in with no stored
        /// callback does nothing.
        /// </summary>
        private void AnimDetailSlideInComplete()
        {
            if (m_DetailSlideInAnimCompCallBackAction != null)
            {
                m_DetailSlideInAnimCompCallBackAction();
                m_DetailSlideInAnimCompCallBackAction = null;
            }
        }
        /// <summary>
        /// Removes the built detail nodes after the panel leaves, so the next InstDetailNode starts
        /// from an empty parent.
        /// </summary>
        private void AnimDetailSlideOutComplete()
        {
            /* UIの削除 */
            UtilityManager.Instance.OnRemoveChildNode(InstoglamAppCanvasController.Instance.DetailNodeParentRT.transform);
        }
    }
}
