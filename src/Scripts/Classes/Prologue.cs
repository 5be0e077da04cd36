using System;

namespace Solleren
{
    /// <summary>
    /// TextAnchor is kept as text and Anchors as plain floats, so an unknown anchor name or an
    /// out-of-range value is not rejected when the data is loaded.
    /// </summary>
    [Serializable]
    public class PrologueClass
    {
        /// <summary>
        /// サムネイルを表示するかどうか.
        /// </summary>
        public bool IsShowThumbnail;

        /// <summary>
        /// サムネイルのファイル名.
        /// </summary>
        public string ImageFileName;

        /// <summary>
        /// 文章位置.
        /// </summary>
        public string TextAnchor;

        /// <summary>
        /// フォントサイズ.
        /// </summary>
        public int FontSize;

        /// <summary>
        /// ドロートライティングスピード.
        /// </summary>
        public float DrowSpeed;

        /// <summary>
        /// 文字の輪郭.
        /// </summary>
        public bool IsOutline;

        /// <summary>
        /// プロローグのメッセージ.
        /// </summary>
        public string Message;

        /// <summary>
        /// アンカークラス.
        /// </summary>
        public AnchorsClass Anchors;
    }
}
