/*
 * Shows the ending screen. OnInit starts InitUI, which fills the thumbnail, title, department and
 * message from EndingSceneController.EndingUIData. It then sizes the body to the laid-out message,
 * rewinds the scroll view and stores a normalized screenshot region in two static vectors. Update
 * scrolls the content upward while IsScrollAnimEnable is set. The end button hands LastMessageList
 * to the story message UI and switches to the story-talk event, and the callback left for its last
 * message returns to the title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solleren;


public class EndingCanvasController : BaseCanvasControllerBehaviour<EndingCanvasController>
{
	#region Instance Variables (42)
	[SerializeField]
	private RectTransform EndingParentRT;

	[SerializeField]
	public ScrollRect EndingParentScrollRect;

	[Header("Header")]
	[SerializeField]
	private Image ThumbanilImage;

	[SerializeField]
	private Text EndingTitleText;

	[SerializeField]
	private Text EndingCompanyDepartmentText;

	[Header("Body")]
	[SerializeField]
	private LayoutElement EndingBodyParentLE;
	[SerializeField]
	private RectTransform EndingBodyDescriptionRT;
	[SerializeField]
	private Text EndingBodyDescriptionText;

	[Header("Footer")]
	[SerializeField]
	private Button EndingFooterEndButton;

	/// <summary>
	/// Cleared by ScrollAnimUpdate once the content has scrolled through its own height.
	/// </summary>
	public static bool IsScrollAnimEnable = false;

	public static Vector2 ScreenShotVec2Max;
	public static Vector2 ScreenShotVec2Min;
	#endregion
	#region Unity lifecycle (3)
	protected override void Awake()
	{
		base.Awake();
		Instance.InitAwake();
	}

	void Start()
	{
		InitStart();
	}

	void Update()
	{
		Instance.ScrollAnimUpdate();
	}
	#endregion
	#region ScrollAnim (1)
	void ScrollAnimUpdate()
	{
		if(IsScrollAnimEnable)
		{
			// Content moves up 40 canvas units per second until anchoredPosition.y reaches its
			// height. For example, content 1200 units tall stops after about 30 seconds.
			if(Instance.EndingParentScrollRect.content.sizeDelta.y <= Instance.EndingParentScrollRect.content.anchoredPosition.y)
			{
				IsScrollAnimEnable = false;
			}
			else
			{
				Instance.EndingParentScrollRect.content.anchoredPosition += Vector2.up * Time.deltaTime * 40f;
			}
		}
	}
	#endregion
	#region InitAwake (3)
	/**
	 * <summary>UI初期値設定</summary>
	 */
	void InitAwake()
	{
	}

	void InitStart()
	{
		// Disabling the ScrollRect turns off its dragging and inertia, which leaves
		// ScrollAnimUpdate as the only thing that moves the content.
		Instance.EndingParentScrollRect.enabled = false;
	}
	#endregion
	#region UIIELEnumerator (6)
	/**
	 * <summary>
	 * UI
	 * 初期化
	 * </summary>
	 */
	IEnumerator InitUI()
	{
		var sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.ENDING, 
														"fileName", EndingSceneController.EndingUIData.ImageFileName,
														"isUseCache", false);
		ThumbanilImage.sprite = sprite;
		Instance.EndingTitleText.text = EndingSceneController.EndingUIData.EndingTitle;
		Instance.EndingCompanyDepartmentText.text = EndingSceneController.EndingUIData.CompanyDepartment;

		// Reset to zero first so the old minimum doesn't hold the body open while the new message
		// is laid out.
		Instance.EndingBodyParentLE.minHeight = 0f;
		Instance.EndingBodyDescriptionText.text = EndingSceneController.EndingUIData.EndingMessage;
		// Waits a frame so the description rect's size reflects the new message before it is read.
		yield return UtilityManager.OneFrame;

		// For example, a description 800 high sitting 40 below the top (y = -40) gives a body
		// minimum of 840.
		var bodyHeight = EndingBodyDescriptionRT.sizeDelta.y - EndingBodyDescriptionRT.anchoredPosition.y;
		Instance.EndingBodyParentLE.minHeight = bodyHeight;
		yield return UtilityManager.OneFrame;

		// StopMovement clears any leftover velocity before the content is put back at the top.
		Instance.EndingParentScrollRect.StopMovement();
		Instance.EndingParentScrollRect.content.anchoredPosition = Vector2.zero;

		// スクショ
		var contentHeaderHeight = 0f;
		contentHeaderHeight += EndingParentScrollRect.content.GetChild(0).GetComponent<LayoutElement>().minHeight;
		contentHeaderHeight += EndingParentScrollRect.content.GetChild(1).GetComponent<LayoutElement>().minHeight;
		var endingParentRT = EndingParentScrollRect.GetComponent<RectTransform>();
		// Dividing by the canvas scaler height turns the header height into a fraction of the
		// screen. For example, anchorMax.y 0.9 with 192 units of headers over 1920 gives minY 0.8,
		// so the region spans y 0.8 to 1 at full width.
		var minY = endingParentRT.anchorMax.y - contentHeaderHeight / Config.SCREEN_CANVAS_SCALER_Y;

		ScreenShotVec2Min = Vector2.up * minY;
		ScreenShotVec2Max = Vector2.one;
	}
	#endregion
	#region OnClickAction (4)
	public void OnInit()
	{
		GameManager.Instance.StartCoroutine(Instance.InitUI());
	}

	/// <summary>
	/// 外部ランチャー起動
	/// </summary>
	/// <param name="snsStr">Sns string.(Twitter,LINE)</param>
	public void OnClickSNS(string snsStr)
	{
		// Any string other than the two cases does nothing.
		switch (snsStr)
		{
			case "Twitter":
				UtilityManager.Instance.OnShareSocial(SocialType.TWITTER);
				break;
			case "LINE":
				UtilityManager.Instance.OnShareSocial(SocialType.LINE);
				break;
		}
	}

	/**
	 * <summary>メッセージ表示</summary>
	 */
	public void OnClickEnd()
	{
		StoryMessageUIController.ActiveMessages = EndingSceneController.EndingUIData.LastMessageList;
		// Both values are set before the switch to STORY_TALK, so the story UI finds them when it
		// starts.
		StoryMessageUIController.OnLastAction = () 
		=> {
			GameManager.Instance.OnDecreaseEventHistory(1);

			Instance.EndingFooterEndButton.interactable = false;
			GameManager.Instance.OnSwitchEvent(GameEvent.TITLE, SwitchAnimType.FADE_SLOWLY);
		};
		GameManager.Instance.OnSwitchEvent(GameEvent.STORY_TALK);
	}
	#endregion
}
