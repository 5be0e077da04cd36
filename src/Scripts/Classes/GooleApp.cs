using System;

namespace Solleren
{
    /// <summary>
    /// ページリストクラス.
    /// </summary>
    [Serializable]
    public class GooleAppListClass
    {
        /// <summary>
        /// 検索ワードタグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// 検索ワード.
        /// </summary>
        public string Word;

        /// <summary>
        /// Web情報配列.
        /// </summary>
        public GooleAppWebClass[] GooleAppWebList;

        /// <summary>
        /// イベント処理情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// Goole web class.
    /// </summary>
    [Serializable]
    public class GooleAppWebClass
    {
        /// <summary>
        /// Webページタグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// Webページタイトル.
        /// </summary>
        public string Title;

        /// <summary>
        /// WebページURL.
        /// </summary>
        public string URL;

        /// <summary>
        /// Webページサブタイトル.
        /// </summary>
        public string SimpleDescription;

        /// <summary>
        /// HTML表示用のファイル名.
        /// </summary>
        public string HtmlFileName;

        /// <summary>
        /// イベント処理情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
