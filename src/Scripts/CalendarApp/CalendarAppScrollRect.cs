/*
 * Turns a horizontal scroll view into a month pager. Setting GridConstraintCount lays the content
 * grid out with that many columns, and both page conversions divide by that count minus one, so it
 * must be set before OnInit. OnInit jumps to the middle page and hooks the value-changed listener.
 * Each scroll maps the position to a page and reports the page difference to
 * CalendarAppCanvasController's year-month header, and releasing a drag snaps back to the current
 * page.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Solleren
{
    /// <summary>
    /// カレンダーの月を 1 ページずつ横にめくるスクロール.
    /// </summary>
    public class CalendarAppScrollRect : ScrollRect
    {
        #region PrivateVariable

        /// <summary>月の数(ページ数)</summary>
        private int m_GridConstraintCount;

        /// <summary>表示中のページ</summary>
        private int m_CurrentPage;

        #endregion

        #region Property

        /// <summary>
        /// 月の数. コンテンツのグリッドを 1 行に並べる列数にする.
        /// </summary>
        public int GridConstraintCount
        {
            // There is no getter, so the count is only written here and read back through
            // m_GridConstraintCount.
            set
            {
                m_GridConstraintCount = value;

                // Assumes the content has a GridLayoutGroup; fixing the column count to the month
                // count puts one month per column.
                var grid = content.GetComponent<GridLayoutGroup>();
                grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                grid.constraintCount = value;
            }
        }

        #endregion

        #region MyMethod

        /// <summary>
        /// 初期化. 月のリストは表示中の月を中心に作られるので、真ん中のページを表示する.
        /// </summary>
        public void OnInit()
        {
            // Integer division picks the centre: 5 months gives page 2, and 4 months gives page 2,
            // just right of centre.
            m_CurrentPage = m_GridConstraintCount / 2;

            // Removing first keeps a repeated OnInit from registering twice, which would step the
            // header twice per page change.
            onValueChanged.RemoveListener(OnScrollValueChanged);
            onValueChanged.AddListener(OnScrollValueChanged);

            StopMovement();
            // This may raise onValueChanged, but the position maps back to m_CurrentPage, so no
            // header step is sent.
            horizontalNormalizedPosition = PageToPosition(m_CurrentPage);

            CalendarAppCanvasController.Instance.OnAddYearMonthText(0);
        }

        /// <summary>
        /// スクロールした時に、表示しているページが変わったらヘッダーの年月を進める.
        /// </summary>
        /// <param name="position">スクロール位置.</param>
        private void OnScrollValueChanged(Vector2 position)
        {
            var page = PositionToPage(position.x);
            if (page != m_CurrentPage)
            {
                // A fast scroll can cross several pages in one change, for example page 2 to 4
                // sends +2.
                CalendarAppCanvasController.Instance.OnAddYearMonthText(page - m_CurrentPage);
                m_CurrentPage = page;
            }
        }

        /// <summary>
        /// ドラッグを離した時に、表示しているページにぴったり合わせる.
        /// </summary>
        /// <param name="eventData">Event data.</param>
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);

            // Clearing velocity first keeps inertia from carrying the content off the page it
            // snaps to.
            StopMovement();
            horizontalNormalizedPosition = PageToPosition(m_CurrentPage);
        }

        private float PageToPosition(int page)
        {
            // With 5 months, page 2 maps to 2/4 = 0.5 and page 4 maps to 1; a count of 0 or 1
            // returns 0 instead of dividing by zero.
            return m_GridConstraintCount <= 1 ? 0f : (float)page / (m_GridConstraintCount - 1);
        }

        private int PositionToPage(float position)
        {
            if (m_GridConstraintCount <= 1)
            {
                return 0;
            }

            // The inverse of PageToPosition with rounding: with 5 months, 0.6 gives 2.4, so page
            // 2, and 0.65 gives 2.6, so page 3; the clamp keeps overscroll past 0 or 1 on the end
            // pages.
            return Mathf.Clamp(Mathf.RoundToInt(position * (m_GridConstraintCount - 1)), 0, m_GridConstraintCount - 1);
        }

        #endregion
    }
}
