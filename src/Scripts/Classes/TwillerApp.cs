using System;

namespace Solleren
{
    /// <summary>
    /// ユーザー情報.
    /// </summary>
    [Serializable]
    public class TwillerAppUserClass
    {
        /// <summary>
        /// 相手タグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// アカウントID.
        /// </summary>
        public string ID;

        /// <summary>
        /// 名前.
        /// </summary>
        public string PersonName;

        /// <summary>
        /// アイコン画像.
        /// </summary>
        public string ImageFileName;

        /// <summary>
        /// フォロー中数.
        /// </summary>
        public int Follow;

        /// <summary>
        /// フォロワー数.
        /// </summary>
        public int Follower;

        /// <summary>
        /// プロフィール文字列.
        /// </summary>
        public string Description;

        /// <summary>
        /// 自分のアカウントかどうか.
        /// </summary>
        public bool IsOwn;

        /// <summary>
        /// メインユーザーかどうか.
        /// </summary>
        public bool IsMainAccount;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// ツイート情報.
    /// </summary>
    [Serializable]
    public class TwillerAppListClass
    {
        /// <summary>
        /// ツイートのタグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// ユーザタグ.
        /// </summary>
        public string OwnerID;

        /// <summary>
        /// ツイートリスト.
        /// </summary>
        public TwillerAppTweetClass[] TweetList;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// ツイートリスト.
    /// </summary>
    [Serializable]
    public class TwillerAppTweetClass
    {
        /// <summary>
        /// 相手タグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// 相手アカウント.
        /// </summary>
        public string TargetID;

        /// <summary>
        /// ツイート内容.
        /// </summary>
        public string Message;

        /// <summary>
        /// リツイート数.
        /// </summary>
        public int Retweet;

        /// <summary>
        /// いいね数.
        /// </summary>
        public int Like;

        /// <summary>
        /// 投稿日.
        /// </summary>
        public string Day;

        /// <summary>
        /// ツイートの種類.
        /// </summary>
        public string TweetType;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// ダイレクトメッセージ画面に表示するリスト.
    /// </summary>
    [Serializable]
    public class TwillerAppDMClass
    {
        /// <summary>
        /// タグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// 自分のアカウント.
        /// </summary>
        public string OwnerID;

        /// <summary>
        /// DMのリスト情報.
        /// </summary>
        public TwillerAppDMTalkClass[] DMTalkList;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// DMトーク情報クラス.
    /// </summary>
    [Serializable]
    public class TwillerAppDMTalkClass
    {
        /// <summary>
        /// 相手タグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// 相手アカウント.
        /// </summary>
        public string TargetID;

        /// <summary>
        /// 表示に必要な情報キー.
        /// </summary>
        public string ShowInfoKey;

        /// <summary>
        /// ダイレクトメッセージの情報.
        /// </summary>
        public TwillerAppDMMessageClass[] DMMessageList;

        /// <summary>
        /// 入力欄の表示非表示設定.
        /// </summary>
        public bool IsShowInputField;

        /// <summary>
        /// 入力した内容に対する返信メッセージ.
        /// </summary>
        public TwillerAppDMReplyMessageClass[] DMReplyMessageList;

        /// <summary>
        /// 入力した内容にかかわらず必ず通知する返信.
        /// </summary>
        public TwillerAppDMReplyAbsolutelyMessageClass ReplyAbsolutelyDM;
    }

    /// <summary>
    /// ダイレクトメッセージのクラス.
    /// </summary>
    [Serializable]
    public class TwillerAppDMMessageClass
    {
        /// <summary>
        /// 自分か相手かを判断.
        /// </summary>
        public bool IsOwn;

        /// <summary>
        /// メッセージ内容.
        /// </summary>
        public string Message;

        /// <summary>
        /// 表示に必要な情報キー.
        /// </summary>
        public string ShowInfoKey;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// ダイレクトメッセージでの特定条件のもとに発生する返信.
    /// </summary>
    [Serializable]
    public class TwillerAppDMReplyMessageClass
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
    public class TwillerAppDMReplyAbsolutelyMessageClass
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
