/*
 * Reveals text one character at a time for a singleton canvas controller. OnDrowTextStart loads a
 * string and arms the reveal. Each DrowTextUpdate call adds Time.deltaTime and shows a share of
 * the characters in proportion to elapsed time, hides half-typed rich-text tags, and can pause at
 * each newline through a coroutine. Most state is read and written through Instance, so calls from
 * any object drive one reveal. OnDrowTextUpdated fires after visible changes, and
 * OnDrowTextComplete fires when all characters are shown or when OnAllDrowText skips ahead.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Solleren
{
    /// <summary>
    /// ドロートライティングの見えてる部分に関する処理.
    /// </summary>
    public abstract class BaseDrowTextBehaviour<T> : BaseCanvasControllerBehaviour<T>
        where T : BaseDrowTextBehaviour<T>
    {
        /// <summary>
        /// 最後に更新した文字のインデックス.
        /// </summary>
        private int m_LastUpdateCharacter = -1;

        /// <summary>
        /// 現在表示してるテキストの文字列.
        /// </summary>
        private char[] m_CurrentTextCharArr = new char[0];

        /// <summary>
        /// 逐次変わるテキスト.
        /// </summary>
        [Header("Default")]
        [SerializeField]
        protected Text DrowText = null;

        /// <summary>
        /// 改行ごとに一旦止めるかどうか.
        /// </summary>
        [SerializeField]
        protected bool IsLineBreakWait = true;

        /// <summary>
        /// 一旦止める時間(秒).
        /// </summary>
        [SerializeField]
        [Range(0.01f, 1f)]
        protected float LineBreakWaitTime = 1f;

        /// <summary>
        /// 一文字あたりの表示間隔(秒).
        /// </summary>
        [SerializeField]
        [Range(0.001f, 0.300f)]
        protected float IntervalForCharacterDisplay = 0.05f;

        /// <summary>
        /// 表示までに必要な時間.
        /// </summary>
        private float m_TimeUntilDisplay;

        /// <summary>
        /// テキストの送りに関する経過時間.
        /// </summary>
        private float m_TimeElapsed;

        /// <summary>
        /// ドロートライティングする文字列.
        /// </summary>
        private string m_DrowTextString;

        /// <summary>
        /// 改行ごとに一旦止めた回数.
        /// </summary>
        private int m_LineBreakWaitCount;

        /// <summary>
        /// Drows the text complete.
        /// </summary>
        protected abstract void OnDrowTextComplete();

        /// <summary>
        /// Drows the text updated.
        /// </summary>
        protected abstract void OnDrowTextUpdated();

        /// <summary>
        /// ドロートライティングの初期化処理.
        /// </summary>
        protected void InitDrowTextBase()
        {
            // Resets the run flag, timers, text and pause count. m_LastUpdateCharacter and the
            // character buffer are reset by OnDrowTextStart itself.
            Instance.IsDrowTextUpdate = false;
            Instance.m_TimeUntilDisplay = 0;
            Instance.m_TimeElapsed = 0;
            Instance.DrowText.text = string.Empty;
            Instance.m_LineBreakWaitCount = 0;
        }

        protected bool IsDrowTextUpdate { get; private set; }

        /// <summary>
        /// Restarts the drow text.
        /// </summary>
        protected void OnDrowTextReStart()
        {
            Instance.IsDrowTextUpdate = true;
        }

        /// <summary>
        /// Stops the drow text.
        /// </summary>
        protected void OnDrowTextStop()
        {
            Instance.IsDrowTextUpdate = false;
        }

        /// <summary>
        /// Shows the whole text at once.
        /// </summary>
        protected void OnAllDrowText()
        {
            // Updates stop before completion is raised, so DrowTextUpdate does not raise it a
            // second time.
            Instance.DrowText.text = Instance.m_DrowTextString;
            OnDrowTextStop();
            OnDrowTextComplete();
        }

        /// <summary>
        /// ドロートライティングを開始する.
        /// </summary>
        /// <param name="LText">L text.</param>
        protected void OnDrowTextStart(string LText)
        {
            // Starting while a reveal is running restarts it from empty text with the new string.
            InitDrowTextBase();

            if (!Instance.IsDrowTextUpdate)
            {
                Instance.m_DrowTextString = LText;
                Instance.IsDrowTextUpdate = true;

                // 表示までに必要な時間を算出.
                Instance.m_TimeUntilDisplay = Instance.m_DrowTextString.Length
                                              * Instance.IntervalForCharacterDisplay;
                // テキストの送りに関する経過時間をリセット.
                Instance.m_TimeElapsed = 0;
                // 最後に更新した文字のインデックスをリセット.
                Instance.m_LastUpdateCharacter = -1;
                // 現在表示しているテキストに配列をリセット.
                Instance.m_CurrentTextCharArr = new char[Instance.m_DrowTextString.Length];
                for (int i = 0; i < Instance.m_DrowTextString.Length; i++)
                {
                    Instance.m_CurrentTextCharArr[i] = Instance.m_DrowTextString[i];
                }
            }
        }

        /// <summary>
        /// 文字列を順次表示させる.
        /// </summary>
        protected void DrowTextUpdate()
        {
            if (Instance.IsDrowTextUpdate)
            {
                Instance.m_TimeElapsed += Time.deltaTime;
                // The count is elapsed time over total time, clamped to 0..1 and scaled by the
                // length. For example, 40 characters at 0.05 s give a total of 2 s, so 0.5 s
                // elapsed shows 10 characters.
                int displayCount = (int) (((Mathf.Clamp01(Instance.m_TimeElapsed / Instance.m_TimeUntilDisplay))
                                           * Instance.m_DrowTextString.Length));

                // Text is rebuilt only when the visible count changes. Otherwise this call can
                // only detect completion.
                if (displayCount != Instance.m_LastUpdateCharacter)
                {
                    StringBuilder sb = new StringBuilder();
                    if (Instance.m_CurrentTextCharArr.Length >= displayCount)
                    {
                        for (int i = 0; i < displayCount; i++)
                        {
                            sb.Append(Instance.m_CurrentTextCharArr[i]);
                        }
                    }

                    // Counting '<' and '>' tells whether the cut falls inside a rich-text tag. For
                    // example, "a<color=red>b" has one of each (odd and equal), so "</color>" is
                    // appended to close it.
                    int lCount = Regex.Matches(sb.ToString(),
                                     "<",
                                     RegexOptions.IgnoreCase).Count;

                    int rCount = Regex.Matches(sb.ToString(),
                                     ">",
                                     RegexOptions.IgnoreCase).Count;

                    // With no tags, or an even '<' count matched by '>', the prefix is shown as
                    // is.
                    if (lCount == 0
                        || (lCount % 2 == 0 && lCount == rCount))
                    {
                        Instance.DrowText.text = sb.ToString();
                    }
                    else if (lCount % 2 != 0 && lCount != rCount)
                    {
                        // まだ右の<だけがある時.
                        int lastLeftIndex = sb.ToString().LastIndexOf("<", StringComparison.Ordinal);
                        // 一旦<が末尾にあるものを切り離す.
                        Instance.DrowText.text = sb.ToString().Substring(0, lastLeftIndex);
                        // Skips ahead by seven extra frames' worth of time, so the hidden partial
                        // tag is crossed quickly. For example, "a<col" shows only "a".
                        Instance.m_TimeElapsed += Time.deltaTime * 7;
                    }
                    else if (lCount % 2 != 0 && lCount == rCount)
                    {
                        // 両方の<がある時.
                        Instance.DrowText.text = sb.ToString() + "</color>";
                    }
                    else if (lCount % 2 == 0 && lCount != rCount)
                    {
                        // 左の<だけがある時.
                        int lastLeftIndex = sb.ToString().LastIndexOf("<", StringComparison.Ordinal);
                        // 一旦<が末尾にあるものを切り離す.
                        Instance.DrowText.text = sb.ToString().Substring(0, lastLeftIndex) + "</color>";
                        // An opened color tag's closing tag is only partly typed here. For
                        // example, "a<color=red>b</co" is cut to "a<color=red>b" and a closing tag
                        // is added.
                        Instance.m_TimeElapsed += Time.deltaTime * 7;
                    }

                    m_LastUpdateCharacter = displayCount;

                    // The pause count trails the number of '\n' in the visible text, so each newly
                    // shown newline starts one pause. The coroutine runs on GameManager, so its
                    // lifetime is tied to that object rather than this one.
                    if (Instance.IsLineBreakWait
                        && Instance.m_LineBreakWaitCount < CountChar(sb.ToString(), "\n"))
                    {
                        Instance.m_LineBreakWaitCount++;
                        GameManager.Instance.StartCoroutine(WaitLineBreak());
                    }
                    else
                    {
                        // OnDrowTextUpdated is not raised on a call that starts a line-break
                        // pause.
                        OnDrowTextUpdated();
                    }
                }
                else
                {
                    // 表示している文字列が全ての文字を表示し終えた時に、一通りの処理を終了する.
                    if (Instance.m_DrowTextString.Length == displayCount)
                    {
                        // Completion needs a call where the count is unchanged and equals the full
                        // length, so it fires one call after the last character appears.
                        Instance.IsDrowTextUpdate = false;
                        Instance.m_LineBreakWaitCount = 0;
                        OnDrowTextComplete();
                    }
                }
            }
        }

        /// <summary>
        /// Waits the line break.
        /// </summary>
        /// <returns>The line break.</returns>
        private IEnumerator WaitLineBreak()
        {
            // While the flag is false, DrowTextUpdate adds no elapsed time, so the pause does not
            // advance the reveal.
            Instance.IsDrowTextUpdate = false;
            yield return new WaitForSeconds(Instance.LineBreakWaitTime);
            Instance.IsDrowTextUpdate = true;
        }

        /// <summary>
        /// Counts the character.
        /// </summary>
        /// <returns>The character.</returns>
        /// <param name="textStr">Text string.</param>
        /// <param name="singleStr">Single string.</param>
        private int CountChar(string textStr, string singleStr)
        {
            // Counts occurrences by how much shorter the text becomes without them. For example,
            // "a\nb\n" (4 characters) becomes "ab" (2), giving 2.
            return textStr.Length - textStr.Replace(singleStr, string.Empty).Length;
        }
    }
}
