/*
 * Runs a four-question quiz panel through named clips played on UIAnimation, with each *Complete
 * handler starting the step that follows its clip. Scale-in starts InitQuestion, which fills the
 * question and four answer buttons and plays QuestionIn. An answer adds its points to
 * m_ResultPoint and plays QuestionOut, whose completion either loads the next question or, after
 * the fourth, runs InitQuestionResult. The result shows the first band whose PointMax covers the
 * score and slides in. The back button zeroes both counters and slides the result out, which
 * restarts at the first question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Solleren;

public class DivinationAppCanvasController : BaseCanvasControllerBehaviour<DivinationAppCanvasController>
{
	#region Instance Variables (59)
	/// <summary>
	/// Static and assigned in InitAwake; every Play call below goes through it.
	/// </summary>
	private static Animation UIAnimation;

	[SerializeField]
	private RectTransform ContentRT;

	[Header("Question")]
	[SerializeField]
	private Text QuestionText;

	[SerializeField]
	private Button[] AnswerBtns;

	[Header("Result")]
	[SerializeField]
	private RectTransform ResultParentRT;

	[SerializeField]
	private Text ResultPercentText;

	[SerializeField]
	private Text ResultDescriptionText;

	[SerializeField]
	private Text ResultLuckyNumberText;

	/// <summary>
	/// Index of the next question to show; InitQuestion increments it after starting the clip, so
	/// it equals the number of questions shown so far.
	/// </summary>
	private int m_QuestionNumber;
	/// <summary>
	/// Running total of the chosen answers' points, cleared by OnClickBackQuestion.
	/// </summary>
	private int m_ResultPoint;
	private DiviAppQuestionResultClass m_QuestResult;
	#endregion
	#region Unity lifecycle (2)
	protected override void Awake()
	{
		base.Awake();
		Instance.InitAwake();
	}

	void Start()
	{
		Instance.InitStart();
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

		// Anchors (1,0)-(2,1) place the result panel one parent width to the right, outside the
		// view, until a slide clip moves it.
		Instance.ResultParentRT.anchorMin = Vector2.right;
		Instance.ResultParentRT.anchorMax = Vector2.right + Vector2.one;
	}

	/**
	 * <summary>初期化</summary>
	 */
	void InitStart()
	{
		// The question text, the button backgrounds and each button's first label start at alpha
		// 0, and the answer label (child 1) starts fully clear.
		var initColor = new Color(248/255f, 119/255f, 123/255f, 0f);
		QuestionText.color = initColor;
		foreach(var btn in Instance.AnswerBtns)
		{
			btn.transform.GetComponent<Image>().color = new Color(253/255f, 222/255f, 194/255f, 0f);
			btn.transform.GetChild(0).GetComponent<Text>().color = initColor;
			btn.transform.GetChild(1).GetComponent<Text>().color = Color.clear;
		}
	}

	#endregion
	#region UIIELEnumerator (3)
	IEnumerator InitQuestion()
	{
		var question = DivinationAppSceneController.DivAppData.QuestionList[m_QuestionNumber];
		Instance.QuestionText.text = (m_QuestionNumber+1) + "、" + question.Question;

		// Assumes every question has at least four answers and there are at least four buttons.
		for(int i = 0; i < 4; i++)
		{
			var ans = question.AnswerList[i];
			var btn = Instance.AnswerBtns[i];
			btn.transform.GetChild(1).GetComponent<Text>().text = ans.Answer;

			btn.interactable = false;
			btn.onClick.RemoveAllListeners();
			// The lambda captures ans, which is declared inside the loop, so each button adds its
			// own answer's points. All buttons are disabled at once, so one question can't score
			// twice.
			btn.onClick.AddListener(() => {
				foreach(var b in Instance.AnswerBtns)
				{
					b.interactable = false;
				}

				m_ResultPoint += ans.Point;
				UIAnimation.Play("DivinationApp@QuestionOut");
			});
		}

		yield return UtilityManager.OneFrame;
		UIAnimation.Play("DivinationApp@QuestionIn");
		m_QuestionNumber++;
	}

	IEnumerator InitQuestionResult()
	{
		// Bands are scanned in order and the first with score <= PointMax wins. For example, with
		// PointMax values 30, 60 and 100, a score of 45 picks the second band and shows "60％". If
		// none matches, m_QuestResult ends as the last band scanned.
		m_QuestResult = DivinationAppSceneController.DivAppData.QuestionResultList[0];
		for(int i = 0; i < DivinationAppSceneController.DivAppData.QuestionResultList.Length; i++)
		{
			var rst = DivinationAppSceneController.DivAppData.QuestionResultList[i];
			if(Instance.m_ResultPoint <= rst.PointMax)
			{
				ResultPercentText.text = rst.PointMax + "％";
				ResultDescriptionText.text = rst.Comment;
				ResultLuckyNumberText.text = rst.LuckyNumber;
				m_QuestResult = rst;
				break;
			}

			m_QuestResult = rst;
		}

		yield return UtilityManager.OneFrame;
		UIAnimation.Play("DivinationApp@ResultSlideIn");
	}
	#endregion
	#region OnClickAction (1)
	/**
	 * <summary>質問リセット</summary>
	 */
	public void OnClickBackQuestion()
	{
		// Ignored while InfoUIController reports an active info.
		if(InfoUIController.Instance.IsInfoActive) return;

		m_QuestionNumber = 0;
		m_ResultPoint = 0;
		Instance.InitStart();

		UIAnimation.Play("DivinationApp@ResultSlideOut");
	}
	#endregion
	#region OnAnimFunction (5)
	public void OnAnimScaleIn()
	{
		UIAnimation.Play("DivinationApp@ScaleIn");
	}

	public void OnAnimScaleOut()
	{
		UIAnimation.Play("DivinationApp@ScaleOut");
	}

	void AnimScaleInComplete()
	{
		// The coroutine runs on GameManager's object, so its lifetime follows that object and not
		// this canvas.
		GameManager.Instance.StartCoroutine(Instance.InitQuestion());
	}

	void AnimScaleOutComplete()
	{
		DivinationAppSceneController.IsSceneActive = false;
	}

	void AnimQuestionInComplete()
	{
		foreach(var btn in AnswerBtns)
		{
			btn.interactable = true;
		}

		// Once the answers are enabled, the app's info event is queued for both CLICK and SHOW
		// types.
		var divApp = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
		if(divApp.InfoEvent.ActionType == InfoActiveType.CLICK ||
		   divApp.InfoEvent.ActionType == InfoActiveType.SHOW)
		{
			InfoUIController.Instance.OnAddInfo(divApp.InfoEvent);
		}
	}

	void AnimQuestionOutComplete()
	{
		// After the fourth question is shown m_QuestionNumber is 4, so that answer leads to the
		// result screen.
		if(m_QuestionNumber >= 4)
		{
			GameManager.Instance.StartCoroutine(Instance.InitQuestionResult());
		}
		else
		{
			GameManager.Instance.StartCoroutine(Instance.InitQuestion());
		}
	}

	void AnimResultSlideInComplete()
	{
		if(m_QuestResult.InfoEvent.ActionType == InfoActiveType.SHOW)
		{
			InfoUIController.Instance.OnAddInfo(m_QuestResult.InfoEvent);
		}
	}

	void AnimResultSlideOutComplete()
	{
		GameManager.Instance.StartCoroutine(Instance.InitQuestion());
	}
	#endregion
}
