/*
 * Runs a phone-style app screen with three stages: a four-digit lock pad, a scrolling list of
 * people, and a chat-style detail view of one person's messages. The list and the chat are built
 * by cloning hidden template nodes. State is kept in static fields reached through the singleton
 * Instance, such as the entered digits, the lock gate and the running detail coroutine. Legacy
 * Animation clips move the screen between stages, and their animation events call the *Complete
 * methods to reset the lock, clear chat nodes or mark the scene inactive. Start must run before
 * either coroutine, because it caches the text component, font size and width they use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solleren;

public class LIEEAppCanvasController : BaseCanvasControllerBehaviour<LIEEAppCanvasController> {
	/// <summary>
	/// Cached in InitAwake; every clip this controller plays goes through it.
	/// </summary>
	private static Animation UIAnimation;

	[SerializeField]
	private RectTransform ContentRT;

	[Header("Lock")]
	[SerializeField]
	private Image[] LockDotImages;
	[SerializeField]
	private Color UnLockColor;
	[SerializeField]
	private Color LockColor;

	[Header("List")]
	[SerializeField]
	private ScrollRect ListScrollRect;
	[SerializeField]
	private RectTransform ListRT;
	[SerializeField]
	private Transform ListBaseNodeTF;

	[Header("Detail")]
	[SerializeField]
	private Text DetailHeaderText;
	[SerializeField]
	private ScrollRect DetailScrollRect;
	[SerializeField]
	private RectTransform DetailParentRT;
	[SerializeField]
	private RectTransform DetailBaseNodeRT;
	[SerializeField]
	private Color RightDetailNodeColor;
	[SerializeField]
	private Color LeftDetailNodeColor;
	/// <summary>
	/// Text on the template bubble's grandchild. It is rewritten before each clone, so every copy
	/// carries its own message.
	/// </summary>
	private static Text m_DetailNodeText;
	private static float m_DetailFontSize;
	private static float m_ContentWidth;


	/// <summary>
	/// Compared slot by slot with m_InPsw at indexes 0 to 3, so it needs at least four entries.
	/// </summary>
	public static int[] AnsPsw;
	private static int[] m_InPsw;
	/// <summary>
	/// Index of the next dot to fill, from 0 to 3. After the fourth digit it stays at 3 until
	/// ClearLockDotsColor runs.
	/// </summary>
	private static int InPswNum;
	/// <summary>
	/// False from the fourth digit until the failure animation ends. After a correct code it stays
	/// false, so the pad stays frozen.
	/// </summary>
	private static bool IsLockClickAble;
	private static Coroutine m_DetailCoroutine;

	#region Unity Event
	protected override void Awake() {
		base.Awake();
		LIEEAppCanvasController.Instance.InitAwake();
	}

	private void Start() {
		InitStart();
	}
	#endregion


	private void InitAwake() {
		UIAnimation = GetComponent<Animation>();
		// The content starts at zero scale and stays invisible until the ScaleIn clip plays.
		LIEEAppCanvasController.Instance.ContentRT.localScale = Vector3.zero;
		IsLockClickAble = true;
		// Anchors from (1,0) to (2,1) place the list and detail panels one full parent width to
		// the right, off screen, until their slide-in clips move them.
		LIEEAppCanvasController.Instance.ListRT.anchorMin = Vector2.right;
		LIEEAppCanvasController.Instance.ListRT.anchorMax = Vector2.right + Vector2.one;
		LIEEAppCanvasController.Instance.DetailParentRT.anchorMin = Vector2.right;
		LIEEAppCanvasController.Instance.DetailParentRT.anchorMax = Vector2.right + Vector2.one;
	}

	private void InitStart() {
		LIEEAppCanvasController.Instance.ClearLockDotsColor();
		LIEEAppCanvasController.Instance.ListBaseNodeTF.gameObject.SetActive(false);
		// Relies on a fixed hierarchy: the bubble image is child 0 and its text is child 0 of
		// that.
		m_DetailNodeText = LIEEAppCanvasController.Instance.DetailBaseNodeRT.GetChild(0).GetChild(0).GetComponent<Text>();
		m_DetailFontSize = m_DetailNodeText.fontSize;
		LIEEAppCanvasController.Instance.DetailBaseNodeRT.gameObject.name = "BaseNode";
		LIEEAppCanvasController.Instance.DetailBaseNodeRT.gameObject.SetActive(false);
		// Text width is a fixed base plus the content's width, minus four font sizes.
		// OnInstDetailNode removes another four, so a font size of 30 loses 240 in total.
		m_ContentWidth = 1242f + LIEEAppCanvasController.Instance.ContentRT.sizeDelta.x - (m_DetailFontSize * 4);
	}

	private void ClearLockDotsColor() {
		InPswNum = 0;
		// A fresh array drops any digits from the earlier attempt.
		m_InPsw = new int[4];

		foreach(Image LockDotImg in LockDotImages) {
			LockDotImg.color = LIEEAppCanvasController.Instance.LockColor;
		}
	}

	private bool IsUnLockSuccess() {
		for(int i = 0 ; i < 4 ; i++) {
			// Digits must match in order: an entry of 1,2,3,4 against an answer of 1,2,4,3 fails
			// at index 2.
			if(m_InPsw[i] != AnsPsw[i]) {
				return false;
			}
		}
		return true;
	}


	#region IEnumerator
	/// <summary>
	/// Adds one list node per entry, one per frame. It then zooms the home screen out, scales this
	/// app in, resets the scroll and shows the close button.
	/// </summary>
	public IEnumerator OnInstListNode() {
		for(int i = 0 ; i < LIEEAppSceneController.LIEEList.Length ; i++) {
			UserListClass liee = LIEEAppSceneController.LIEEList[i];
			GameObject node = Instantiate(LIEEAppCanvasController.Instance.ListBaseNodeTF.gameObject , Vector3.zero, Quaternion.identity);
			node.transform.GetChild(0).GetComponent<Text>().text = liee.PersonName;
			node.GetComponent<Button>().onClick.RemoveAllListeners();
			// liee is declared inside the loop, so each listener keeps its own person. Clicks are
			// ignored while an info panel is open.
			node.GetComponent<Button>().onClick.AddListener(delegate {
				if(InfoUIController.Instance.IsInfoActive) { return; }
				if(liee.InfoEvent.ActionType == InfoActiveType.CLICK) { InfoUIController.Instance.OnAddInfo(liee.InfoEvent); }
				LIEEAppCanvasController.Instance.DetailHeaderText.text = liee.PersonName;
				// Started on GameManager, so OnClickMoveList can stop it through the same owner.
				m_DetailCoroutine = GameManager.Instance.StartCoroutine(LIEEAppCanvasController.Instance.OnInstDetailNode(liee.TalkList));
				LIEEAppCanvasController.Instance.AnimDetailSlideIn();
			});
			node.GetComponent<NodeUIController>().InfoEvent = liee.InfoEvent;
			node.transform.SetParent(LIEEAppCanvasController.Instance.ListScrollRect.content.transform , false);
			node.SetActive(true);
			yield return UtilityManager.OneFrame;
		}

		HomeCanvasController.Instance.OnPlayAnimZoomOut();
		yield return UtilityManager.OneFrame;
		LIEEAppCanvasController.Instance.OnAnimScaleIn();
		yield return UtilityManager.OneFrame;

		LIEEAppCanvasController.Instance.ListScrollRect.StopMovement();
		LIEEAppCanvasController.Instance.ListScrollRect.content.anchoredPosition = Vector2.zero;

		CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
	}

	/// <summary>
	/// Mutates the template and then clones it, so each clone takes on the color, mirroring and
	/// text set just before it.
	/// </summary>
	public IEnumerator OnInstDetailNode(LIEEAppTalkClass[] talkList) {
		for(int i = 0 ; i < talkList.Length ; i++) {
			LIEEAppTalkClass talk = talkList[i];
			m_DetailNodeText.text = UtilityManager.Instance.FormatStringsToLimitWidth(talk.Message , m_DetailFontSize , m_ContentWidth - m_DetailFontSize * 4);

			if(talk.IsOwn) {
				LIEEAppCanvasController.Instance.DetailBaseNodeRT.GetChild(0).GetComponent<Image>().color = RightDetailNodeColor;
				// A scale of (-1,1,1) mirrors horizontally. Flipping both the bubble and its text
				// puts the bubble on the right while the text still reads normally.
				LIEEAppCanvasController.Instance.DetailBaseNodeRT.GetChild(0).GetChild(0).localScale = Vector3.one - Vector3.right * 2;
				LIEEAppCanvasController.Instance.DetailBaseNodeRT.localScale = Vector3.one - Vector3.right * 2;
			} else {
				LIEEAppCanvasController.Instance.DetailBaseNodeRT.GetChild(0).GetComponent<Image>().color = LeftDetailNodeColor;
				LIEEAppCanvasController.Instance.DetailBaseNodeRT.GetChild(0).GetChild(0).localScale = Vector3.one;
				LIEEAppCanvasController.Instance.DetailBaseNodeRT.localScale = Vector3.one;
			}

			GameObject node = Instantiate(LIEEAppCanvasController.Instance.DetailBaseNodeRT.gameObject , Vector3.zero , Quaternion.identity);
			node.transform.SetParent(LIEEAppCanvasController.Instance.DetailScrollRect.content.transform , false);
			RectTransform nodeRT = node.GetComponent<RectTransform>();
			RectTransform nodeFontRT = node.transform.GetChild(0).GetComponent<RectTransform>();
			node.SetActive(true);
			node.GetComponent<NodeUIController>().InfoEvent = talk.InfoEvent;

			// Waits one frame so layout can size the text. The node height then becomes text
			// height plus one font size, for example 90 + 30 = 120.
			yield return UtilityManager.OneFrame;
			nodeRT.sizeDelta = new Vector2(LIEEAppCanvasController.Instance.DetailBaseNodeRT.sizeDelta.x , nodeFontRT.sizeDelta.y + m_DetailFontSize);
		}

		yield return UtilityManager.OneFrame;

		LIEEAppCanvasController.Instance.DetailScrollRect.StopMovement();
		LIEEAppCanvasController.Instance.DetailScrollRect.content.anchoredPosition = Vector2.zero;
	}
	#endregion


	#region Animation 
	/// <summary>
	/// Each digit fills the next dot. With the fourth digit, the code is checked instead of the
	/// index moving on.
	/// </summary>
	public void OnClickLockNumber(int num) {
		if(InfoUIController.Instance.IsInfoActive) { return; }
		if(!IsLockClickAble) { return; }

		LockDotImages[InPswNum].color = LIEEAppCanvasController.Instance.UnLockColor;
		m_InPsw[InPswNum] = num;

		if(InPswNum == 3) {
			IsLockClickAble = false;
			if(IsUnLockSuccess()) { LIEEAppCanvasController.Instance.AnimListSlideIn(); }
			else { UIAnimation.Play("LIEEApp@UnLockFailure"); }     // Anim End => ResetColor
		} else {
			InPswNum++;
		}
	}

	/// <summary>
	/// Only the index and the dot color go back. The old digit stays in m_InPsw until the next
	/// entry overwrites it.
	/// </summary>
	public void OnClickLockDelete() {
		if(!IsLockClickAble) { return; }
		if(InPswNum > 0) {
			InPswNum--;
			LockDotImages[InPswNum].color = LIEEAppCanvasController.Instance.LockColor;
		}
	}

	public void OnClickMoveList() {
		if(InfoUIController.Instance.IsInfoActive) { return; }
		// Stops any chat nodes still being built before the detail panel slides away.
		GameManager.Instance.StopCoroutine(m_DetailCoroutine);
		LIEEAppCanvasController.Instance.AnimDetailSlideOut();
	}

	public void OnAnimScaleIn() {
		UIAnimation.Play("LIEEApp@ScaleIn");
	}

	public void OnAnimScaleOut() {
		UIAnimation.Play("LIEEApp@ScaleOut");
	}

	private void AnimListSlideIn() {
		UIAnimation.Play("LIEEApp@ListSlideIn");
	}

	private void AnimDetailSlideIn() {
		UIAnimation.Play("LIEEApp@DetailSlideIn");
	}

	private void AnimDetailSlideOut() {
		UIAnimation.Play("LIEEApp@DetailSlideOut");
	}


	// Animation Event
	private void AnimScaleInComplete() {
		// Looks up the current app's record by GameManager.CurrentGameEvent and posts its info
		// event when the action type is CLICK or SHOW.
		AppClass app = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
		if(app.InfoEvent.ActionType == InfoActiveType.CLICK || app.InfoEvent.ActionType == InfoActiveType.SHOW) { InfoUIController.Instance.OnAddInfo(app.InfoEvent); }
	}
	private void AnimScaleOutComplete() {
		LIEEAppSceneController.IsSceneActive = false;
	}

	private void AnimUnLockFailureComplete() {
		LIEEAppCanvasController.Instance.ClearLockDotsColor();
		IsLockClickAble = true;
	}

	private void AnimListSlideInComplete() {
	}

	private void AnimDetailSlideInComplete() {
	}

	private void AnimDetailSlideOutComplete() {
		// Removes every chat bubble once the panel is off screen, so the next person's chat starts
		// empty and scrolled to the top.
		UtilityManager.Instance.OnRemoveChildNode(DetailScrollRect.content.transform);
		LIEEAppCanvasController.Instance.DetailScrollRect.StopMovement();
		LIEEAppCanvasController.Instance.DetailScrollRect.content.anchoredPosition = Vector2.zero;
	}

	#endregion
}
