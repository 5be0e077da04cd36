using System;

namespace Solleren
{
    /// <summary>
    /// 写真情報.
    /// </summary>
    [Serializable]
    public class PictureAppListClass
    {
        /// <summary>
        /// 写真のタグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// 写真のファイル名.
        /// </summary>
        public string FileName;

        /// <summary>
        /// 撮影した日付.
        /// </summary>
        public string Date;
        
        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
