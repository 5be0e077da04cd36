using System;

namespace Solleren
{
    /// <summary>
    /// ホーム情報.
    /// </summary>
    [Serializable]
    public class HomeClass
    {
        /// <summary>
        /// エピソードタイトル.
        /// </summary>
        public string EpisodeTitle;

        /// <summary>
        /// ゲームクリア情報キー.
        /// </summary>
        public string GameClearInfoKey;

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
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;

        /// <summary>
        /// アプリ情報配列.
        /// </summary>
        public AppClass[] AppList;
    }

    /// <summary>
    /// アプリ情報.
    /// </summary>
    [Serializable]
    public class AppClass
    {
        /// <summary>
        /// 番号
        /// </summary>
        public int No;

        /// <summary>
        /// タグ.
        /// </summary>
        public string AppTag;

        /// <summary>
        /// アプリ名.
        /// </summary>
        public string AppName;

        /// <summary>
        /// アプリアイコン画像名前.
        /// </summary>
        public string AppIconImageFileName;

        /// <summary>
        /// アプリネーム画像ファイル名.
        /// </summary>
        public string AppNameImageFileName;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
