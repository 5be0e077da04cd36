/*
 * Sets up the Twiller app scene. Init marks the scene active and fixes the active account ID. It
 * loads three JSON arrays (tweet lists, users, DMs) into static dictionaries, keyed by owner ID or
 * user ID. It then starts the coroutine that builds tweet list nodes, running on GameManager
 * rather than on this object. ConvertStrToTweetType maps a tweet type string to TweetType.
 * AcctiveTargetDMTalk is an instance field, unlike the other state, so it must be reached through
 * the instance.
 */
using System.Collections.Generic;

using Solleren;

/// <summary>
/// ツイラーアプリシーンを管理するスクリプト
/// </summary>
public class TwillerAppSceneController : BaseSceneControllerBehaviour<TwillerAppSceneController>
{
    #region static関数

    /// <summary>
    /// シーンのアクティブ化
    /// </summary>
    public static bool IsSceneActive = false;

    /// <summary>
    /// 起動したツイラーアカウント
    /// </summary>
    public static string ActiveAccountID;

    /// <summary>
    /// 起動したDMトーク
    /// </summary>
    public TwillerAppDMTalkClass AcctiveTargetDMTalk;

    /// <summary>
    /// ツイラーリスト
    /// </summary>
    public static Dictionary<string, TwillerAppListClass> TwillerListDic;

    /// <summary>
    /// ツイラーユーザリスト
    /// </summary>
    public static Dictionary<string, TwillerAppUserClass> TwillerUserDic;

    /// <summary>
    /// ツイラーダイレクトメッセージ
    /// </summary>
    public static Dictionary<string, TwillerAppDMClass> TwillerDMDic;

    #endregion


    #region Unity関数

    void Start()
    {
        Instance.Init();
    }

    #endregion


    #region メッソド

    private void Init() {
        IsSceneActive = true;


        // The active account is a fixed literal rather than a value read from the loaded data.
        ActiveAccountID = "sari_kato0619";


        // ツイート
        TwillerListDic = new Dictionary<string, TwillerAppListClass>();
        string listJsonStr = LoadManager.Instance.OnGetJson(JsonType.TWILLER_APP_TWEET_LIST);
        TwillerAppListClass[] listData = JsonHelper.getJsonArray<TwillerAppListClass>(listJsonStr);
        foreach(var data in listData) {
            // Dictionary.Add throws ArgumentException on a repeated OwnerID, so every tweet list
            // entry in the JSON needs a distinct owner.
            TwillerListDic.Add(data.OwnerID, data);
        }


        // ユーザ
        TwillerUserDic = new Dictionary<string, TwillerAppUserClass>();
        string userJsonStr = LoadManager.Instance.OnGetJson(JsonType.TWILLER_APP_USER_LIST);
        TwillerAppUserClass[] userData = JsonHelper.getJsonArray<TwillerAppUserClass>(userJsonStr);
        foreach(var data in userData) {
            // Users are keyed by ID, and a duplicate ID throws just as a duplicate owner does
            // above.
            TwillerUserDic.Add(data.ID, data);
        }


        // DM
        TwillerDMDic = new Dictionary<string, TwillerAppDMClass>();
        string dmJsonStr = LoadManager.Instance.OnGetJson(JsonType.TWILLER_APP_DM_LIST);
        TwillerAppDMClass[] dmData = JsonHelper.getJsonArray<TwillerAppDMClass>(dmJsonStr);
        foreach(var data in dmData) {
            // DMs are keyed by owner, so each owner can hold only one TwillerAppDMClass entry.
            TwillerDMDic.Add(data.OwnerID, data);
        }


        // ツイートノード生成
        GameManager.Instance.StartCoroutine(TwillerAppCanvasController.Instance.OnInstListNodes());
    }

    /// <summary>
    /// ツイート種別文字列をEnumに変換
    /// </summary>
    /// <returns>TweetType</returns>
    /// <param name="tweetTypeStr">Tweet type string.</param>
    public TweetType ConvertStrToTweetType(string tweetTypeStr) {
        // Any other string, including null or a different case such as "reply", leaves the default
        // REPLY_NONE.
        TweetType resultType = TweetType.REPLY_NONE;

        switch(tweetTypeStr) {
            case "ReplyTake":
                resultType = TweetType.REPLY_TAKE;
                break;

            case "Reply":
                resultType = TweetType.REPLY;
                break;

            case "ReplyBoth":
                resultType = TweetType.REPLY_BOTH;
                break;
        }

        return resultType;
    }

    #endregion
}
