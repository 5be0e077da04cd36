using System;

namespace Solleren
{
    /// <summary>
    /// 発信情報を登録したクラス.
    /// </summary>
    [Serializable]
    public class TellAppSendListClass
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
        /// 電話番号.
        /// </summary>
        public string PhoneNumber;

        /// <summary>
        /// 日付.
        /// </summary>
        public string Date;

        /// <summary>
        /// メモ.
        /// </summary>
        public string Memo;

        /// <summary>
        /// 発信をしたかどうか.
        /// </summary>
        public bool IsMan; //True＝発信、False＝留守番電話メッセージ
        
        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// 受信情報を登録したクラス.
    /// </summary>
    [Serializable]
    public class TellAppRecieveListClass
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
        /// 電話番号.
        /// </summary>
        public string PhoneNumber;
        
        /// <summary>
        /// 日付.
        /// </summary>
        public string Date;

        /// <summary>
        /// メモ.
        /// </summary>
        public string Memo;
        
        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
