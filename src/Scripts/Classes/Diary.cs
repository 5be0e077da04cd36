using System;

namespace Solleren
{
    /// <summary>
    /// Date and time are separate ints with no range check, so values such as Month 13 or Minute 60
    /// are kept exactly as loaded.
    /// </summary>
    [Serializable]
    public class DiaryClass
    {
        /// <summary>
        /// 日記のタグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// 日記のタイトル.
        /// </summary>
        public string Title;

        /// <summary>
        /// 一行説明.
        /// </summary>
        public string Description;

        /// <summary>
        /// 年.
        /// </summary>
        public int Year;

        /// <summary>
        /// 月
        /// </summary>
        public int Month;

        /// <summary>
        /// 日.
        /// </summary>
        public int Day;

        /// <summary>
        /// 時.
        /// </summary>
        public int Hour;

        /// <summary>
        /// 分.
        /// </summary>
        public int Minute;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
