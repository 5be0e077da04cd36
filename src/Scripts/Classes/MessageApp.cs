using System;

namespace Solleren
{
    /// <summary>
    /// メッセージ相手の情報.
    /// </summary>
    [Serializable]
    public class MessageAppListClass
    {
        /// <summary>
        /// 相手タグ.
        /// </summary>
        public string Tag;
        
        /// <summary>
        /// 名前.
        /// </summary>
        public string PersonName;
        
        /// <summary>
        /// トーク情報.
        /// </summary>
        public MessageAppTalkClass[] TalkList;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// メッセージトーク情報.
    /// </summary>
    [Serializable]
    public class MessageAppTalkClass
    {
        /// <summary>
        /// 名前です.
        /// </summary>
        public string Person;

        /// <summary>
        /// メッセージ内容.
        /// </summary>
        public string Message;

        /// <summary>
        /// 自分のメッセージの場合はtrue、falseが相手のものです.
        /// </summary>
        public bool IsOwn;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
