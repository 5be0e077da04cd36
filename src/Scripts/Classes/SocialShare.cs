using System;

namespace Solleren
{
    /// <summary>
    /// Twitter and LINE entries are separate arrays with no shared index, so their counts may
    /// differ. LINE entries carry text only, with no image.
    /// </summary>
    [Serializable]
    public class SocialShareClass
    {
        /// <summary>
        /// ツイッターシェア情報の配列.
        /// </summary>
        public TwitterShareClass[] TwitterShareList;

        /// <summary>
        /// ラインシェア情報の配列.
        /// </summary>
        public LINEShareClass[] LINEShareList;
    }

    /// <summary>
    /// Twitterシェアクラス.
    /// </summary>
    [Serializable]
    public class TwitterShareClass
    {
        /// <summary>
        /// 投稿画像ファイル名.
        /// </summary>
        public string ImageFileName;

        /// <summary>
        /// 投稿メッセージ.
        /// </summary>
        public string Message;
    }

    /// <summary>
    /// LINEシェアクラス.
    /// </summary>
    [Serializable]
    public class LINEShareClass
    {
        /// <summary>
        /// 投稿メッセージ.
        /// </summary>
        public string Message;
    }
}
