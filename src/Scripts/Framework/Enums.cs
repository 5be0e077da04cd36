/*
 * Enumerations shared across the game for screens, scene transitions, loaded JSON and sprites, UI
 * parts, info and notification kinds, sounds, sharing, password colours and tweet replies. Most
 * values are implicit and count up from 0 in declaration order. Inserting or reordering a member
 * therefore shifts every later value.
 */
namespace Solleren
{
    #region Game

    /// <summary>
    /// ゲームイベント(画面・ダイアログ)の種類.
    /// </summary>
    public enum GameEvent
    {
        /// <summary>
        /// NONE is 0, so a default or unset GameEvent means no screen.
        /// </summary>
        NONE = 0,
        TITLE,
        WARNING,
        PROLOGUE,
        HOME,
        SETTING,
        MESSAGE_APP,
        CALENDAR_APP,
        MEMO_APP,
        TELL_APP,
        PICTURE_APP,
        GOOLE_APP,
        LIEE_APP,
        INSTOGLAM_APP,
        TWILLER_APP,
        DIARY_APP,
        CAMERA_APP,
        DIVINATION_APP,
        LOVE_APP,
        MONEY_APP,
        TRAIN_APP,
        PASSWORD_APP,
        DIALOG,
        MOVIE_HINT_DIALOG,
        HINT_DIALOG,
        REVIEW_DIALOG,
        DELETE_DATA_DIALOG,
        INFO,
        STORY_TALK,
        NEWS,
        ENDING,
        SOLLEREN_APPS,
    }

    /// <summary>
    /// シーン切り替えアニメーションの種類.
    /// </summary>
    public enum SwitchAnimType
    {
        /// <summary>
        /// NONE is first, so the default transition has no animation.
        /// </summary>
        NONE,
        SPRITE,
        FADE_SLOWLY,
    }

    #endregion

    #region Load

    /// <summary>
    /// Json の種類(LoadManager のファイル名配列と同じ順番).
    /// </summary>
    public enum JsonType
    {
        /// <summary>
        /// PURCHASE is 0 and SOUND is 34, so adding a file means adding it at the same index in
        /// LoadManager's array.
        /// </summary>
        PURCHASE,
        TEXTS,
        TITLE_MESSAGES,
        WARNING_MESSAGES,
        PROLOGUES,
        MESSAGE_APP_LIST,
        MESSAGE_APP_DETAIL,
        MEMO_APP_LIST,
        TELL_APP_SEND_LIST,
        TELL_APP_RECIEVE_LIST,
        PICTURE_APP_LIST,
        GOOLE_APP_LIST,
        LIEE_APP_LIST,
        INSTOGLAM_APP,
        TWILLER_APP_TWEET_LIST,
        TWILLER_APP_USER_LIST,
        TWILLER_APP_DM_LIST,
        DIARY_APP_LIST,
        STORY_MESSAGE_LIST,
        INFO_BIG_LIST,
        INFO_SMALL_LIST,
        CALENDER_EVENT_LIST,
        HOME,
        NEWS,
        SETTING,
        ENDING,
        LOVE_APP_LIST,
        TRAIN_APP,
        MONEY_APP,
        DIVINATION_APP,
        HINT_LIST,
        PASSWORD,
        SOCIAL_SHARE,
        LOCAL_NOTIFICATION,
        SOUND,
    }

    /// <summary>
    /// スプライトの種類(LoadManager のパス配列と同じ順番).
    /// </summary>
    public enum SpriteType
    {
        /// <summary>
        /// FADE_DITHER_SINGLE is index 0 and ENDING is 7, which match positions in LoadManager's
        /// path array.
        /// </summary>
        FADE_DITHER_SINGLE,
        PROLOGUE,
        INSTOGLAM,
        PICTURE,
        NEWS,
        USERS,
        CALENDER,
        ENDING,
    }

    /// <summary>
    /// プレハブの種類.
    /// </summary>
    public enum PrefabType
    {
        /// <summary>
        /// NONE is the only member.
        /// </summary>
        NONE,
    }

    #endregion

    #region UI

    /// <summary>
    /// 共通UIの種類.
    /// </summary>
    public enum CommonUIType
    {
        APP_CLOSE_BTN = 0,
        HINT_DIALOG_APP_BTN,
        INFO_BTN,
    }

    /// <summary>
    /// 情報の種類.
    /// </summary>
    public enum InfoType
    {
        /// <summary>
        /// NONE takes 0, so BIG is 1 and SMALL is 2.
        /// </summary>
        NONE,
        BIG,
        SMALL,
    }

    /// <summary>
    /// 情報を取得するアクションの種類.
    /// </summary>
    public enum InfoActiveType
    {
        NONE,
        CLICK,
        CLICK_LIKE,
        POST,
        SHOW,
        GOOD,
        MATCH,
    }

    /// <summary>
    /// 通知の種類.
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// There is no NONE here, so the default value is SMALL_INFO, and SMALL comes before BIG,
        /// unlike InfoType.
        /// </summary>
        SMALL_INFO,
        BIG_INFO,
    }

    #endregion

    #region Etc

    /// <summary>
    /// 効果音の種類.
    /// </summary>
    public enum SoundType
    {
        NONE,
        PUSH,
    }

    /// <summary>
    /// シェア先SNSの種類.
    /// </summary>
    public enum SocialType
    {
        TWITTER,
        LINE,
    }

    /// <summary>
    /// 暗証番号アプリの色(BLACK から順に切り替わる).
    /// </summary>
    public enum ColorType
    {
        /// <summary>
        /// BLACK is 0, and Utility.ToColorType also returns it for any unknown or empty name.
        /// </summary>
        BLACK = 0,
        WHITE,
        RED,
        BLUE,
        GREEN,
        YELLOW,
    }

    /// <summary>
    /// 暗証番号の種類.
    /// </summary>
    public enum PasswordTypes
    {
        COLOR,
        TEXT,
    }

    /// <summary>
    /// ツイートの返信の種類.
    /// </summary>
    public enum TweetType
    {
        /// <summary>
        /// REPLY_NONE is 0 and is the default.
        /// </summary>
        REPLY_NONE,
        REPLY_TAKE,
        REPLY,
        REPLY_BOTH,
    }

    #endregion
}
