using System;

namespace Solleren
{
    /// <summary>
    /// ストーリーのメッセージ情報グループ
    /// </summary>
    [Serializable]
    public class StoryMessageClass
    {
        /// <summary>
        /// メッセージの名前タグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// メッセージ配列.
        /// </summary>
        public MessageClass[] MessageList;
    }

    /// <summary>
    /// メッセージクラス.
    /// </summary>
    [Serializable]
    public class MessageClass
    {
        /// <summary>
        /// ドロートライティングするメッセージ.
        /// </summary>
        public string Message;

        /// <summary>
        /// フォントサイズ.
        /// </summary>
        public int FontSize;

        /// <summary>
        /// 行間.
        /// </summary>
        public float LineSpacing;

        /// <summary>
        /// 文章位置.
        /// </summary>
        public string TextAnchor;

        /// <summary>
        /// 文章の色.
        /// </summary>
        public string FontColor;

        /// <summary>
        /// ドロートライティングする速度.
        /// </summary>
        public float DrowSpeed;

        /// <summary>
        /// 改行ごとに一旦止めるかどうかを設定する.
        /// </summary>
        public bool IsLineBreakWait;

        /// <summary>
        /// 一旦止める時間を秒単位で設定する.
        /// </summary>
        public float LineBreakWaitTime;
    }
}
