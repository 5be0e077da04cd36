/*
 * Simulates a search app with three panels: a history of search words, a result list, and an HTML
 * detail page shown in a web view. OnInstHistoryList builds one button per GooleAppList entry from
 * a template. A click on one rebuilds the list through RemoveList and InitList. A result's title
 * button loads that result's HTML into the web view, which closes when the page sends "back"
 * through its script callback. Panel motion comes from named clips played on the static
 * UIAnimation. Update polls every half second to hide the web view during story-talk events and
 * show it again when the app's event returns.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;

using Solleren;

public class GooleAppCanvasController : BaseCanvasControllerBehaviour<GooleAppCanvasController>
{
	#region Instance Variables (40)
	private static Animation UIAnimation;

	[SerializeField]
	private RectTransform ContentRT;

	[Header("History")]
	[SerializeField]
	private RectTransform HistoryParentRT;
	[SerializeField]
	private Transform HistoryContentTF;
	[SerializeField]
	private Transform HistoryListParent;
	[SerializeField]
	private RectTransform HistoryButtonNodeRT;

	[Header("List")]
	[SerializeField]
	private RectTransform ListParentRT;
	[SerializeField]
	private Text SearchText;
	[SerializeField]
	private Transform NodeParent;
	[SerializeField]
	private Transform Node;

	[Header("Detail")]
	[SerializeField]
	private RectTransform DetailParentRT;
	[SerializeField]
	private WebViewObject WebView;
	/// <summary>
	/// Both values are taken from the template history button in InitAwake, and clone i is laid out
	/// from them so it stacks under the one before it.
	/// </summary>
	private static float AnchorsMaxY;
	private static float AnchorsSpanY;
	/// <summary>
	/// Set only when Update itself hid the web view for a story event, so Update only re-shows a
	/// view it hid.
	/// </summary>
	private bool m_IsWebviewHidingOnStoryEvent;
	private float m_tmpDetailTime;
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
		// Throttle: deltaTime accumulates until it reaches 0.5 s, then the checks run once and the
		// timer restarts at zero.
		if(m_tmpDetailTime < 0.5f)
		{
			m_tmpDetailTime += Time.deltaTime;
			return;
		}
		m_tmpDetailTime = 0f;

		if(!m_IsWebviewHidingOnStoryEvent &&
		   GameManager.CurrentGameEvent == GameEvent.STORY_TALK &&
		   WebView.GetVisibility())
		{
			m_IsWebviewHidingOnStoryEvent = true;
			WebView.SetVisibility(false);
		}
		if(m_IsWebviewHidingOnStoryEvent &&
		   GameManager.CurrentGameEvent == GameEvent.GOOLE_APP &&
		   !WebView.GetVisibility())
		{
			m_IsWebviewHidingOnStoryEvent = false;
			WebView.SetVisibility(true);
			// On return the banner ad is hidden again and the hint and info buttons are disabled,
			// the same state set when a page opens.
			ThirdPartyManager.Instance.OnHideAdNendBanner();
			CommonUIController.Instance.OnSwitchClickEnabled(false, CommonUIType.HINT_DIALOG_APP_BTN,
															 CommonUIType.INFO_BTN);
		}
	}
	#endregion
	#region InitAwake (3)
	/**
	 * <summary>UI初期値設定</summary>
	 */
	void InitAwake()
	{
		UIAnimation = GetComponent<Animation>();
		Instance.ContentRT.localScale = Vector3.zero;

		Instance.HistoryContentTF.gameObject.SetActive(false);
		Instance.ListParentRT.gameObject.SetActive(false);
		// Anchors (1,0)-(2,1) keep the list one width to the right until ListSlideIn plays.
		Instance.ListParentRT.anchorMin = Vector2.right;
		Instance.ListParentRT.anchorMax = Vector2.one + Vector2.right;
		Instance.DetailParentRT.gameObject.SetActive(false);

		AnchorsMaxY = HistoryButtonNodeRT.anchorMax.y;
		AnchorsSpanY = HistoryButtonNodeRT.anchorMax.y - HistoryButtonNodeRT.anchorMin.y;
	}

	/**
	 * <summary>初期化</summary>
	 */
	void InitStart()
	{
		Instance.m_IsWebviewHidingOnStoryEvent = false;
	}

	#endregion
	#region UIController (4)
	/**
	 * <summary>検索内容の切り替え</summary>
	 */
	void InitList(GooleAppListClass data)
	{
		Instance.SearchText.text = data.Word;

		for(int i = 0; i < data.GooleAppWebList.Length; i++)
		{
			var web = data.GooleAppWebList[i];
			// The template node itself is used for the first result and renamed "BaseNode". Later
			// results are clones named "Node", which is the only name RemoveList deletes, so the
			// template survives every rebuild.
			var clone = (i == 0) ? Node.gameObject :
				UnityEngine.Object.Instantiate(Node.gameObject, Vector3.zero, Quaternion.identity);
			clone.transform.SetParent(NodeParent, false);
			clone.name = (i == 0) ? "BaseNode" : "Node";

			// Title, URL and description are written into fixed child indices 1, 2 and 4 of the
			// node's first child, and the title's Button is the click target.
			var result = clone.transform.GetChild(0);
			result.GetChild(1).GetComponent<Text>().text = web.Title;
			result.GetChild(2).GetComponent<Text>().text = web.URL;
			result.GetChild(4).GetComponent<Text>().text = web.SimpleDescription;
			var button = result.GetChild(1).GetComponent<Button>();
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(() => {
				// Clicks are ignored while info is active, while notices remain, or while a page
				// is already visible.
				if(InfoUIController.Instance.IsInfoActive ||
				   !NotificationUIController.Instance.IsNoticeNodeCountZero) return;

				if(WebView.GetVisibility()) return;

				// Hint, info and close buttons stay disabled while the page is open, and the
				// "back" message re-enables them.
				CommonUIController.Instance.OnSwitchClickEnabled(false, CommonUIType.HINT_DIALOG_APP_BTN,
																 CommonUIType.INFO_BTN, CommonUIType.APP_CLOSE_BTN);
				ThirdPartyManager.Instance.OnHideAdNendBanner();

				DetailParentRT.gameObject.SetActive(true);

				var html = LoadManager.Instance.OnGetHtml(web.HtmlFileName);
				WebView.Init((msg) => 
				{
					Debug.Log(string.Format("CallFromJS[{0}]", msg));
					// "back" is the only message handled. It hides the page, restores the banner
					// and buttons, and queues the result's info event when its type is CLICK.
					if(msg == "back")
					{
						WebView.SetVisibility(false);
						ThirdPartyManager.Instance.OnShowAdNendBanner();
						CommonUIController.Instance.OnSwitchClickEnabled(true, CommonUIType.HINT_DIALOG_APP_BTN,
																		 CommonUIType.INFO_BTN, CommonUIType.APP_CLOSE_BTN);

						if(web.InfoEvent.ActionType == InfoActiveType.CLICK)
						{
							InfoUIController.Instance.OnAddInfo(web.InfoEvent);
						}
					}
				}, 
				false,
				"Mozilla/5.0 (iPhone; CPU iPhone OS 7_1_2 like Mac OS X) AppleWebKit/537.51.2 (KHTML, like Gecko) Version/7.0 Mobile/11D257 Safari/9537.53",
				(msg) => 
				{
					Debug.Log(string.Format("CallOnError[{0}]", msg));
				}, 
				(msg) => 
				{
					Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
					// On platforms other than Android, a window.Unity.call function is injected.
					// It sends a message by briefly adding an iframe whose src is 'unity:' plus
					// the message.
					if(!Utility.IsAndroid)
					{
						WebView.EvaluateJS(
		  					  @"
				                  window.Unity = {
				                    call: function(msg) {
				                      var iframe = document.createElement('IFRAME');
				                      iframe.setAttribute('src', 'unity:' + msg);
				                      document.documentElement.appendChild(iframe);
				                      iframe.parentNode.removeChild(iframe);
				                      iframe = null;
				                    }
				                  }
				                ");
					}
				}, true);

				// The horizontal margin is split evenly between left and right, the top uses the
				// home canvas margin, and the bottom margin is zero.
				WebView.SetMargins(HomeCanvasController.WebviewMarginX / 2,
								   HomeCanvasController.WebviewMarginT,
								   HomeCanvasController.WebviewMarginX / 2, 0);
				WebView.LoadHTML(html, string.Empty);
				WebView.SetVisibility(true);
			});

			clone.GetComponent<NodeUIController>().InfoEvent = web.InfoEvent;
		}

		Instance.AnimListSlideInStart();
	}

	/**
	 * <summary>NodeParentの子供のNodeを削除</summary>
	 */
	void RemoveList()
	{
		// Destroy takes effect at the end of the frame, so removing children while iterating
		// NodeParent does not disturb the loop.
		foreach(Transform child in NodeParent)
		{
			if(child.gameObject.name == "Node")
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}
	#endregion
	#region OnClickAction (3)
	public void OnInstHistoryList()
	{
		for (int i = 0; i < GooleAppSceneController.GooleAppList.Length; i++)
		{
			var data = GooleAppSceneController.GooleAppList[i];

			var clone = (i == 0) ? HistoryButtonNodeRT.gameObject :
				UnityEngine.Object.Instantiate(HistoryButtonNodeRT.gameObject, Vector3.zero, Quaternion.identity);
			clone.transform.SetParent(HistoryListParent, false);
			// The first button keeps the template's anchors. For example, with anchorMax.y 0.9 and
			// anchorMin.y 0.8 (span 0.1), button 2 gets y anchors 0.6 to 0.7 at full width.
			if(i>0)
			{
				var cloneRT = clone.GetComponent<RectTransform>();
				cloneRT.anchorMax = Vector2.right + (Vector2.up * (AnchorsMaxY - AnchorsSpanY * i));
				cloneRT.anchorMin = Vector2.up * (AnchorsMaxY - AnchorsSpanY * (i+1));
			}

			var text = clone.transform.GetChild(0).GetComponent<Text>();
			text.text = data.Word;

			var btn = clone.GetComponent<Button>();
			btn.onClick.RemoveAllListeners();
			btn.onClick.AddListener(() => {
				if(data.InfoEvent.ActionType == InfoActiveType.CLICK)
				{
					InfoUIController.Instance.OnAddInfo(data.InfoEvent);
				}

				// The old clones are removed before InitList rebuilds; without this, results from
				// different words would pile up under NodeParent.
				Instance.RemoveList();
				Instance.InitList(data);
			});

			clone.GetComponent<NodeUIController>().InfoEvent = data.InfoEvent;
		}
	}

	public void OnClickSearch()
	{
		// The history panel toggles only when the current event has a setting entry that is on;
		// otherwise the tap does nothing.
		if(HomeSceneController.SettingDic.ContainsKey(GameManager.CurrentGameEvent) && 
		   HomeSceneController.SettingDic[GameManager.CurrentGameEvent].IsON)
		{
			Instance.HistoryContentTF.gameObject.SetActive(!Instance.HistoryContentTF.gameObject.activeSelf);
		}
	}

	public void OnClickBackHistory()
	{
		if(InfoUIController.Instance.IsInfoActive) return;

		Instance.AnimListSlideOutStart();
	}

	public void OnClickBackList()
	{
		Instance.AnimDetailSlideOutStart();
	}
	#endregion
	#region OnAnimFunction (10)
	public void OnAnimScaleIn()
	{
		UIAnimation.Play("GooleApp@ScaleIn");
	}

	void AnimScaleInComplete()
	{
		// Once the panel has scaled in, the app's info event is queued for both CLICK and SHOW
		// types.
		var app = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
		if(app.InfoEvent.ActionType == InfoActiveType.CLICK ||
		   app.InfoEvent.ActionType == InfoActiveType.SHOW)
		{
			InfoUIController.Instance.OnAddInfo(app.InfoEvent);
		}
	}

	public void OnAnimScaleOut()
	{
		WebView.SetVisibility(false);
		UIAnimation.Play("GooleApp@ScaleOut");
	}

	void AnimScaleOutComplete()
	{
		GooleAppSceneController.IsSceneActive = false;
	}

	void AnimListSlideInStart()
	{
		UIAnimation.Play("GooleApp@ListSlideIn");
	}

	void AnimListSlideInComplete()
	{
	}

	void AnimListSlideOutStart()
	{
		UIAnimation.Play("GooleApp@ListSlideOut");
	}

	void AnimListSlideOutComplete()
	{
	}

	void AnimDetailSlideInStart()
	{
		UIAnimation.Play("GooleApp@DetailSlideIn");
	}

	void AnimDetailSlideInComplete()
	{
	}

	void AnimDetailSlideOutStart()
	{
		UIAnimation.Play("GooleApp@DetailSlideOut");
	}

	void AnimDetailSlideOutComplete()
	{
	}
	#endregion
}
