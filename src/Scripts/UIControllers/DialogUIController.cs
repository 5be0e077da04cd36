/*
 * Shows one modal dialog for the current game event: movie hint, hint text, review or delete data.
 * Start loads the hint list into a static dictionary keyed by priority number. OnInit picks the
 * matching content panel, restricts the shared buttons and plays the scale-in clip. Each close
 * path stores an action in the static DialogScaleOutCallBack and plays the scale-out clip. When
 * AnimScaleOutComplete runs, it hides the content and runs that action once, so only the most
 * recently stored action takes effect. Event changes therefore wait until the clip has finished.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Solleren;

/// <summary>
/// ダイアログUIを管理するスクリプト
/// </summary>
public class DialogUIController : BaseUIControllerBehaviour<DialogUIController>
{
    #region private関数

    /// <summary>
    /// アニメーション
    /// </summary>
    private static Animation UIAnimation;


    /// <summary>
    /// コンテントレクトトランスフォーム
    /// </summary>
    [SerializeField] RectTransform ContentRT;


    /// <summary>
    /// ダイアログ
    /// </summary>
    [Header("Dialog")]
    [SerializeField] RectTransform DialogRT;


    /// <summary>
    /// ヒントムービー
    /// </summary>
    [Header("MovieHint")]
    [SerializeField] RectTransform MovieHintContentRT;


    /// <summary>
    /// ヒント
    /// </summary>
    [Header("Hint")]
    [SerializeField] RectTransform HintContentRT;
    [SerializeField] Text HintMessageText;


    /// <summary>
    /// レビュー
    /// </summary>
    [Header("Review")]
    [SerializeField] RectTransform ReviewContentRT;


    /// <summary>
    /// データ削除
    /// </summary>
    [Header("DeleteData")]
    [SerializeField] RectTransform DeleteDataContentRT;

    /// <summary>
    /// ダイアログ縮小終了コールバック
    /// </summary>
    private static Action DialogScaleOutCallBack;

    #endregion


    #region private関数

    /// <summary>
    /// ヒントリスト
    /// </summary>
    private static Dictionary<int, HintClass> HintDic;

    #endregion


    #region Unity関数

    protected override void Awake()
    {
        base.Awake();


        // 初期化
        Instance.InitAwake();
    }

    void Start()
    {
        // 初期化
        Instance.InitStart();
    }

    #endregion


    #region private関数

    /// <summary>
    /// 初期化
    /// </summary>
    private void InitAwake()
    {
        // UIAnimation is static and is reassigned by whichever instance wakes last.
        UIAnimation = GetComponent<Animation>();


        // 表示なし
        Instance.DialogRT.localScale = Vector3.zero;


        // 初期化
        DialogScaleOutCallBack = null;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void InitStart() {
        // 表示なし
        Instance.ContentRT.gameObject.SetActive(false);


        // ヒント文言
        HintDic = new Dictionary<int, HintClass>();
        // The dictionary is rebuilt from JSON on every call, including through OnClear.
        string hintJsonStr = LoadManager.Instance.OnGetJson(JsonType.HINT_LIST);
        HintClass[] hintData = JsonHelper.getJsonArray<HintClass>(hintJsonStr);
        foreach(var data in hintData) {
            // When a PriorityNumber appears more than once, the first entry in the JSON wins and
            // later ones are dropped.
            if(!HintDic.ContainsKey(data.PriorityNumber)) {
                HintDic.Add(data.PriorityNumber, data);
            }
        }
    }

    #endregion


    #region メソッド

    /// <summary>
    /// クリア
    /// </summary>
    public void OnClear()
    {
        // Clearing hides the dialog content and reloads the hint list.
        Instance.InitStart();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void OnInit()
    {
        // ダイアログ内容
        switch(GameManager.CurrentGameEvent) {
            // Each dialog event activates exactly one content panel; any other event leaves the
            // panels as they were.
            case GameEvent.MOVIE_HINT_DIALOG:
                Instance.MovieHintContentRT.gameObject.SetActive(true);
                Instance.HintContentRT.gameObject.SetActive(false);
                Instance.ReviewContentRT.gameObject.SetActive(false);
                Instance.DeleteDataContentRT.gameObject.SetActive(false);
                break;

            case GameEvent.HINT_DIALOG:
                Instance.MovieHintContentRT.gameObject.SetActive(false);
                Instance.HintContentRT.gameObject.SetActive(true);
                Instance.ReviewContentRT.gameObject.SetActive(false);
                Instance.DeleteDataContentRT.gameObject.SetActive(false);


                // ヒント文言切り替え
                bool isSwitched = false;
                // Priorities are walked from 0 up to the key count inclusive, and missing numbers
                // are skipped. For example, keys 0, 1, 2, 5 give i = 0..4, so key 5 is never
                // reached.
                for(var i = 0; i <= HintDic.Keys.Count; i++) {
                    if(!HintDic.ContainsKey(i)) {
                        continue;
                    }

                    // ヒントを取得
                    HintClass hint = HintDic[i];


                    // スモールブロック関連
                    if(hint.CheckInfoKey.StartsWith("IS", StringComparison.Ordinal) && InfoUIController.InfoSmallDic[hint.CheckInfoKey].IsHave) {
                        // A hint is passed over when its item is already held: "IS" keys are
                        // looked up in InfoSmallDic and "IB" keys in InfoBigDic. The indexer
                        // throws KeyNotFoundException if a key is absent there.
                        continue;
                    }

                    // その他ブロック関連
                    if(hint.CheckInfoKey.StartsWith("IB", StringComparison.Ordinal) && InfoUIController.InfoBigDic[hint.CheckInfoKey].IsHave) {
                        continue;
                    }


                    // ヒント文言をセット
                    Instance.HintMessageText.text = hint.Description;
                    // The lowest-numbered hint whose item is not yet held is shown.
                    isSwitched = true;

                    break;
                }


                // 最後のヒントを表示
                if(!isSwitched) {
                    // If every item is held, the hint at key Count - 1 is shown, e.g. key 4 for
                    // the five keys 0..4.
                    Instance.HintMessageText.text = HintDic[HintDic.Keys.Count - 1].Description;
                }
                break;

            case GameEvent.REVIEW_DIALOG:
                Instance.HintContentRT.gameObject.SetActive(false);
                Instance.MovieHintContentRT.gameObject.SetActive(false);
                Instance.ReviewContentRT.gameObject.SetActive(true);
                Instance.DeleteDataContentRT.gameObject.SetActive(false);
                break;

            case GameEvent.DELETE_DATA_DIALOG:
                Instance.HintContentRT.gameObject.SetActive(false);
                Instance.MovieHintContentRT.gameObject.SetActive(false);
                Instance.ReviewContentRT.gameObject.SetActive(false);
                Instance.DeleteDataContentRT.gameObject.SetActive(true);
                break;
        }


        // ボタン入力制限
        switch(GameManager.CurrentGameEvent) {
            // Hint dialogs only disable the shared buttons, review slides them off-screen, and
            // delete data leaves them as they are.
            case GameEvent.MOVIE_HINT_DIALOG:
            case GameEvent.HINT_DIALOG:
                CommonUIController.Instance.OnSwitchClickEnabled(false, new CommonUIType[]{CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN});
                break;

            case GameEvent.REVIEW_DIALOG:
                CommonUIController.Instance.OnUISlideOut(new CommonUIType[]{CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN});
                break;
        }


        // ダイアログ表示
        Instance.ContentRT.gameObject.SetActive(true);
        // DialogRT starts at scale zero from InitAwake, so it is invisible until the scale-in clip
        // grows it.
        UIAnimation.Play("Dialog@ScaleIn");
    }

    /// <summary>
    /// ダイアログ閉じる
    /// </summary>
    public void OnClickCloseDialog()
    {
        // Events other than the four dialogs store no action and play no clip.
        switch(GameManager.CurrentGameEvent) {
            case GameEvent.MOVIE_HINT_DIALOG:
            case GameEvent.HINT_DIALOG:
                DialogScaleOutCallBack = () => {
                    // PreviousGameEvent is read when the clip finishes, not when the button is
                    // pressed.
                    GameEvent prevEvent = GameManager.PreviousGameEvent;

                    switch(prevEvent) {
                        case GameEvent.HOME:
                            // Over HOME the close button keeps its current state; elsewhere it is
                            // re-enabled along with the other two.
                            CommonUIController.Instance.OnSwitchClickEnabled(true, new CommonUIType[]{CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN});
                            break;

                        default:
                            CommonUIController.Instance.OnSwitchClickEnabled(true, new CommonUIType[]{CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN});
                            break;
                    }


                    // ダイアログを閉じる
                    GameManager.Instance.OnDecreaseEventHistory(1);
                };
                UIAnimation.Play("Dialog@ScaleOut");
                break;

            case GameEvent.REVIEW_DIALOG:
                DialogScaleOutCallBack = () => {
                    // ダイアログを閉じて次へ
                    GameManager.Instance.OnDecreaseEventHistory(1);
                    // History is decreased before the news message advances.
                    NewsCanvasController.Instance.OnClickLastMessageNext();
                };
                UIAnimation.Play("Dialog@ScaleOut");
                break;

            case GameEvent.DELETE_DATA_DIALOG:
                DialogScaleOutCallBack = () => {
                    // ダイアログを閉じる
                    GameManager.Instance.OnDecreaseEventHistory(1);
                };
                UIAnimation.Play("Dialog@ScaleOut");
                break;
        }
    }

    /// <summary>
    /// SNSボタン
    /// </summary>
    /// <param name="snsStr">Sns string.</param>
    public void OnClickSNS(string snsStr)
    {
        // Only the exact strings "Twitter" and "LINE" share; any other value does nothing.
        switch(snsStr) {
            case "Twitter" :
                UtilityManager.Instance.OnShareSocial(SocialType.TWITTER);
                break;

            case "LINE":
                UtilityManager.Instance.OnShareSocial(SocialType.LINE);
                break;
        }
    }

    /// <summary>
    /// ヒントムービー
    /// </summary>
    public void OnClickHintMovie()
    {
        // After the clip, the reward movie coroutine starts on GameManager, and only the hint and
        // info buttons are re-enabled.
        DialogScaleOutCallBack = () => {
            GameManager.Instance.OnDecreaseEventHistory(1);
            GameManager.Instance.StartCoroutine(ThirdPartyManager.Instance.OnPlayAdMobRewardMovie());
            CommonUIController.Instance.OnSwitchClickEnabled(true, new CommonUIType[]{CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN});
        };
        UIAnimation.Play("Dialog@ScaleOut");
    }

    /// <summary>
    /// タイトルへ行くクリックイベント
    /// </summary>
    public void OnClickGoTitleEvent()
    {
        // The buttons slide out immediately, while the switch to TITLE waits for the scale-out to
        // finish.
        CommonUIController.Instance.OnUISlideOut(CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN);
        DialogScaleOutCallBack = () => {
            GameManager.Instance.OnDecreaseEventHistory(1);
            GameManager.Instance.OnSwitchEvent(GameEvent.TITLE, SwitchAnimType.FADE_SLOWLY);
        };
        UIAnimation.Play("Dialog@ScaleOut");
    }

    /// <summary>
    /// レビュークリックイベント
    /// </summary>
    public void OnClickAppReview()
    {
        DialogScaleOutCallBack = () => {
            // The review-done flag is set before the history drop, the news advance and the store
            // review request.
            DataManager.IsAppReviewEnded = true;
            GameManager.Instance.OnDecreaseEventHistory(1);
            NewsCanvasController.Instance.OnClickLastMessageNext();
            UtilityManager.Instance.OnAppReview();
        };
        UIAnimation.Play("Dialog@ScaleOut");
    }

    /// <summary>
    /// データ削除クリックイベント
    /// </summary>
    public void OnClickDeleteData()
    {
        // This acts only in the delete-data dialog, and the scale-out waits until OnDeleteGameData
        // invokes its callback.
        if(GameManager.CurrentGameEvent == GameEvent.DELETE_DATA_DIALOG) {
            GameManager.Instance.StartCoroutine(DataManager.Instance.OnDeleteGameData(() => {
                DialogScaleOutCallBack = () => {
                    GameManager.Instance.OnDecreaseEventHistory(1);
                    GameManager.Instance.OnSwitchEvent(GameEvent.WARNING, SwitchAnimType.FADE_SLOWLY);
                };
                UIAnimation.Play("Dialog@ScaleOut");
            }));
        }
    }

    /// <summary>
    /// ソフトクリームアプリへ行くクリックイベント
    /// </summary>
    public void OnClickSollerenApps()
    {
        // Once the clip ends, the dialog's history entry is dropped and the game switches to
        // SOLLEREN_APPS.
        DialogScaleOutCallBack = () => {
            GameManager.Instance.OnDecreaseEventHistory(1);
            GameManager.Instance.OnSwitchEvent(GameEvent.SOLLEREN_APPS);
        };
        UIAnimation.Play("Dialog@ScaleOut");
    }


    /// <summary>
    /// ScaleInComplete.
    /// </summary>
    private void AnimScaleInComplete()
    {
    }


    /// <summary>
    /// ScaleOutComplete.
    /// </summary>
    private void AnimScaleOutComplete()
    {
        // The content is hidden before the stored action runs. Clearing the action afterwards
        // means each stored action runs at most once, and a clip that ends with no action stored
        // only hides the dialog.
        Instance.ContentRT.gameObject.SetActive(false);

        if(DialogScaleOutCallBack != null) {
            DialogScaleOutCallBack();
        }
        DialogScaleOutCallBack = null;
    }
    #endregion
}
