using System;

namespace Solleren
{
    /// <summary>
    /// Year, Month and Day form the yyyymmdd key, so each date may hold only one event.
    /// </summary>
    [Serializable]
    public class CalendarEventClass
    {
        /// <summary>
        /// 年.
        /// </summary>
        public int Year;

        /// <summary>
        /// 月.
        /// </summary>
        public int Month;

        /// <summary>
        /// 日.
        /// </summary>
        public int Day;

        /// <summary>
        /// 予定タイトル.
        /// </summary>
        public string EventTitle;

        /// <summary>
        /// イベントのアイコン.
        /// </summary>
        public string EventIcon;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
