using System;
using UnityEngine;

namespace Solleren
{
    /// <summary>
    /// 相手ごとの情報.
    /// </summary>
    [Serializable]
    public class LoveAppListClass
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
        /// メイン画像のファイル名.
        /// </summary>
        public string ImageFileName;

        /// <summary>
        /// 年齢.
        /// </summary>
        public string Age;

        /// <summary>
        /// 説明.
        /// </summary>
        public string Description;

        /// <summary>
        /// 初期フォロー状態.
        /// </summary>
        public bool DefaultFollow;

        /// <summary>
        /// アクセサーのフォロー状態ゲッター/
        /// </summary>
        public bool IsFollow
        {
            // Follow state lives in PlayerPrefs under Tag and falls back to DefaultFollow until a
            // value is stored. IsFollower below is a plain field and is not stored this way.
            get { return PlayerPrefs.GetBool(Tag, DefaultFollow); }
            set
            {
                // Only true is ever written; assigning false does nothing. Once followed, an entry
                // stays followed across sessions, and one with DefaultFollow true cannot be
                // unfollowed through this property. Tag shares the PlayerPrefs key space with the
                // InfoBigClass and InfoSmallClass keys and the SettingClass tags.
                if (value)
                {
                    PlayerPrefs.SetBool(Tag, value);
                    PlayerPrefs.Flush();
                }
            }
        }

        /// <summary>
        /// フォロー状態.
        /// </summary>
        public bool IsFollower;

        /// <summary>
        /// DM情報.
        /// </summary>
        public LoveAppDMClass[] DM;

        /// <summary>
        /// 入力欄の表示非表示設定.
        /// </summary>
        public bool IsShowInputField;

        /// <summary>
        /// 入力した内容に対する返信メッセージ.
        /// </summary>
        public LoveAppDMReplyMessageClass[] DMReply;

        /// <summary>
        /// 入力した内容にかかわらず必ず通知する返信.
        /// </summary>
        public LoveAppDMReplyAbsolutelyMessageClass ReplyAbsolutelyDM;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// ダイレクトメッセージ.
    /// </summary>
    [Serializable]
    public class LoveAppDMClass
    {
        /// <summary>
        /// 自分のもの、trueは自分、falseは相手.
        /// </summary>
        public bool IsOwn;

        /// <summary>
        /// ダイレクトメッセージの内容.
        /// </summary>
        public string Message;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// ダイレクトメッセージでの特定条件のもとに発生する返信.
    /// </summary>
    [Serializable]
    public class LoveAppDMReplyMessageClass
    {
        /// <summary>
        /// トリガーワードリスト.
        /// </summary>
        public string[] TriggerWordList;
        
        /// <summary>
        /// 返信メッセージのリスト.
        /// </summary>
        public string[] ReplyMessageList;
        
        /// <summary>
        /// 通知が発生するまでの遅延時間.
        /// </summary>
        public float ReplayDelayTime;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// 絶対的な特定条件のもとに発生する返信.
    /// </summary>
    [Serializable]
    public class LoveAppDMReplyAbsolutelyMessageClass
    {
        /// <summary>
        /// 返信メッセージのリスト.
        /// </summary>
        public string[] ReplyMessageList;

        /// <summary>
        /// 通知が発生するまでの遅延時間.
        /// </summary>
        public float ReplayDelayTime;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
