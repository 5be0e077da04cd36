/*
 * Shows a news article and then its closing message. OnInit starts a coroutine that loads the
 * thumbnail, title, department and body, sizes the layout elements, resets the scroll, and stores
 * a normalized rectangle covering the header area for screenshots. Each frame, Update can
 * auto-scroll the content upward, and while IsLastMessageDrowUpEnable is set it advances the
 * inherited text drawing of the closing message. The end button opens the last-message panel. When
 * that clip completes the closing text is drawn, and finishing the text slides the buttons in. The
 * next button either shows the review dialog at most once per Awake, or hands off to a story talk
 * whose final action starts a new episode or the ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
//Reference Namespace:
using Solleren;

public class NewsCanvasController : BaseDrowTextBehaviour<NewsCanvasController>
{
	#region Value
	private static Animation UIAnimation;

    [SerializeField] private RectTransform NewsParentRT = null;
    [SerializeField] public ScrollRect NewsParentScrollRect = null;

    [Header("Header")]
    [SerializeField] private LayoutElement NewsThumbnailLE = null;
    [SerializeField] private Image NewsThumbnailImage = null;
    [SerializeField] private Text NewsTitleText = null;
    [SerializeField] private Text NewsCompanyDepartmentText = null;

    [Header("Body")]
    [SerializeField] private LayoutElement NewsBodyParentLE = null;
    [SerializeField] private RectTransform NewsBodyDescriptionRT = null;
    [SerializeField] private Text NewsBodyDescriptionText = null;

    [Header("Footer")]
    [SerializeField] private Button NewsFooterEndButton = null;

    [Header("LastMessage")]
    [SerializeField] private RectTransform LastMessageRT = null;
    [SerializeField] private Text LastMessageText = null;

    /// <summary>
    /// Set outside this class. ScrollAnimUpdate turns it off when the content reaches its end.
    /// </summary>
    public static bool IsScrollAnimEnable = false;
    private static bool IsLastMessageDrowUpEnable = false;
    private static bool IsShowedReviewDialog = false;    //アプリレビューのダイアログを表示したか
    public static Vector2 ScreenShotVec2Max = Vector2.zero;
    public static Vector2 ScreenShotVec2Min = Vector2.zero;
    #endregion

    #region Functions
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    protected override void Awake()
	{
        base.Awake();

        NewsCanvasController.Instance.InitAwake();
    }

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	private void Start()
	{
        InitStart();
    }

	/// <summary>
	/// Update is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	private void Update()
	{
        // The auto-scroll runs every frame, but closing-text drawing runs only between
        // AnimLastMessageInCmp and OnDrowTextComplete.
        NewsCanvasController.Instance.ScrollAnimUpdate();

        if (IsLastMessageDrowUpEnable)
            NewsCanvasController.Instance.DrowTextUpdate();
    }

    /// <summary>
    /// Stops the per-frame drawing, requests the in-app review when UtilityManager allows it, then
    /// slides in the buttons.
    /// </summary>
    protected override void OnDrowTextComplete()
    {
        IsLastMessageDrowUpEnable = false;
        
        if (UtilityManager.Instance.IsCanReviewInApp)
           UtilityManager.Instance.OnAppReview();
        UIAnimation.Play("News@BottonSlideIn");
    }

    protected override void OnDrowTextUpdated()
    {
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void InitAwake()
	{
        //Awake Init
        UIAnimation = GetComponent<Animation>();
        IsLastMessageDrowUpEnable = false;
        IsShowedReviewDialog = false;

        // Ensures the article panel starts visible and the last-message panel starts hidden.
        if (!NewsCanvasController.Instance.NewsParentRT.gameObject.activeSelf)
            NewsCanvasController.Instance.NewsParentRT.gameObject.SetActive(true);
        if (NewsCanvasController.Instance.LastMessageRT.gameObject.activeSelf)
            NewsCanvasController.Instance.LastMessageRT.gameObject.SetActive(false);
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    private void InitStart()
    {
        //Start Init
        NewsCanvasController.Instance.InitDrowTextBase();
        // User dragging starts disabled. ScrollAnimUpdate still moves the content by setting its
        // position directly.
        NewsParentScrollRect.enabled = false;
    }

    private IEnumerator InitUI()
    {
        // isUseCache is false, so the sprite is requested without the cache. A null sprite leaves
        // the thumbnail's min height unchanged and clears the image.
        Sprite spThumb = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.NEWS, "fileName", NewsSceneController.News.ScoopImageFile, "isUseCache", false);
        if(spThumb != null)
        {
            // For a sprite 800 wide and 600 high, ratio is 0.75 and the min height becomes 1242 ×
            // 0.75 = 931.5.
            float ratio = spThumb.textureRect.height / spThumb.textureRect.width;
            NewsCanvasController.Instance.NewsThumbnailLE.minHeight = 1242 * ratio;
        }
        NewsCanvasController.Instance.NewsThumbnailImage.sprite = spThumb;
        NewsCanvasController.Instance.NewsTitleText.text = NewsSceneController.News.ScoopTitle;
        NewsCanvasController.Instance.NewsCompanyDepartmentText.text = NewsSceneController.News.CompanyDepartment;

        // Zeroes the body's min height, sets the text, then waits one frame before reading the
        // text's height. A text height of 640 gives a min height of 740.
        NewsCanvasController.Instance.NewsBodyParentLE.minHeight = 0f;
        NewsCanvasController.Instance.NewsBodyDescriptionText.text = NewsSceneController.News.ScoopMessage;
        yield return UtilityManager.OneFrame;
        float bodyHeight = NewsBodyDescriptionRT.sizeDelta.y;
        NewsCanvasController.Instance.NewsBodyParentLE.minHeight = bodyHeight + 100f;

        yield return UtilityManager.OneFrame;
        NewsCanvasController.Instance.NewsParentScrollRect.StopMovement();
        NewsCanvasController.Instance.NewsParentScrollRect.content.anchoredPosition = Vector2.zero;


        // The header height is the sum of the min heights of the first two content children, which
        // must both carry a LayoutElement.
        float contentHeaderHeight = 0f;
        contentHeaderHeight += NewsParentScrollRect.content.GetChild(0).GetComponent<LayoutElement>().minHeight;
        contentHeaderHeight += NewsParentScrollRect.content.GetChild(1).GetComponent<LayoutElement>().minHeight;

        RectTransform newsParentRT = NewsParentScrollRect.GetComponent<RectTransform>();
        // Turns the header height into a fraction of the divisor and subtracts it from the scroll
        // view's top anchor. With anchorMax.y 1, a header of 600 and a divisor of 2400, minY is
        // 0.75, so the rectangle runs from (0, 0.75) to (1, 1).
        float minY = newsParentRT.anchorMax.y - (contentHeaderHeight / Config.SCREEN_CANVAS_SCALER_Y);
        NewsCanvasController.ScreenShotVec2Min = Vector2.up * minY;
        NewsCanvasController.ScreenShotVec2Max = Vector2.one;

        yield break;
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    private void ScrollAnimUpdate()
    {
        if (NewsCanvasController.IsScrollAnimEnable)
        {
            // Moves up 40 units per second, about 0.67 per frame at 60 fps. It stops once the
            // anchored y reaches the content height.
            if (NewsParentScrollRect.content.sizeDelta.y <= NewsParentScrollRect.content.anchoredPosition.y)
            {
                NewsCanvasController.IsScrollAnimEnable = false;
            }
            else
            {
                NewsParentScrollRect.content.anchoredPosition += Vector2.up * Time.deltaTime * 40f;
            }
        }
    }

    public void OnInit()
    {
        GameManager.Instance.StartCoroutine(NewsCanvasController.Instance.InitUI());
    }

    #region Call By Player
    public void OnClickSNS(string snsStr)
    {
        // Only "Twitter" and "LINE" share anything. Any other string is ignored.
        switch (snsStr)
        {
            case "Twitter":
                UtilityManager.Instance.OnShareSocial(SocialType.TWITTER);
                break;
            case "LINE":
                UtilityManager.Instance.OnShareSocial(SocialType.LINE);
                break;
            default:
                break;
        }
    }

    public void OnClickEnd()
    {
        // The end button stays disabled until AnimLastMessageBackCmp re-enables it.
        NewsFooterEndButton.interactable = false;
        UIAnimation.Play("News@LastMessageIn");
    }

    public void OnClickLastMessageBack()
    {
        UIAnimation.Play("News@LastMessageBack");
    }

    public void OnClickLastMessageNext()
    {
        // The review dialog is shown only when the review is not ended, has not been shown since
        // Awake, and cannot be done in the app. Otherwise the panel moves on.
        if (DataManager.IsAppReviewEnded || IsShowedReviewDialog || UtilityManager.Instance.IsCanReviewInApp)
        {
            UIAnimation.Play("News@LastMessageNext");
        }
        else
        {
            IsShowedReviewDialog = true;
            GameManager.Instance.OnSwitchEvent(GameEvent.REVIEW_DIALOG, SwitchAnimType.NONE);
        }
    }
    #endregion

    #region Animations
    private void AnimLastMessageInCmp()
    {
        IsLastMessageDrowUpEnable = true;
        NewsCanvasController.Instance.OnDrowTextStart(NewsSceneController.News.EndMessage);
    }

    private void AnimLastMessageButtonSlideInCmp()
    {

    }

    private void AnimLastMessageNextCmp()
    {
        // Hands the last messages and a final action to StoryMessageUIController before switching
        // to the story talk that plays them.
        StoryMessageUIController.ActiveMessages = NewsSceneController.News.LastMessageList;
        StoryMessageUIController.OnLastAction = delegate
        {
            // An EpisodeCount of 6 creates new game data, removes one event-history entry and
            // returns to the prologue. A count of 7 or more goes to the ending.
            if (DataManager.EpisodeCount < 7)
            {
                GameManager.Instance.StartCoroutine(
                    DataManager.Instance.OnNewGameData(delegate
                    {
                        GameManager.Instance.OnDecreaseEventHistory(1);

                        GameManager.Instance.OnSwitchEvent(GameEvent.PROLOGUE, SwitchAnimType.FADE_SLOWLY);
                    }));
            }
            else
            {
                GameManager.Instance.OnSwitchEvent(GameEvent.ENDING, SwitchAnimType.FADE_SLOWLY);
            }
        };
        GameManager.Instance.OnSwitchEvent(GameEvent.STORY_TALK, SwitchAnimType.NONE);
    }

    private void AnimLastMessageBackCmp()
    {
        // Resets the text drawing, so reopening the panel draws the closing message again from the
        // start.
        NewsCanvasController.Instance.InitDrowTextBase();
        NewsFooterEndButton.interactable = true;
    }
    #endregion
    #endregion
}
