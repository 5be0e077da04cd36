using System;

namespace Solleren
{
    /// <summary>
    /// メモの情報.
    /// </summary>
    [Serializable]
    public class MemoAppListClass
    {
        /// <summary>
        /// メモのタグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// メモのタイトル.
        /// </summary>
        public string Title;

        /// <summary>
        /// メモの内容.
        /// </summary>
        public string Memo;

        /// <summary>
        /// メモをした日付.
        /// </summary>
        public string Date;
        
        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
