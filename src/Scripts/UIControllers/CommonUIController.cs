/*
 * Drives the shared close-app, hint-dialog and info buttons that sit over the apps. Awake parks
 * each button's anchors off-screen, and Start clears the close counter and hides the hint badge.
 * Slide-in and slide-out read a button's anchor x to decide whether it is off-screen. They then
 * play a legacy Animation clip on that button's own layer, so the three can move independently.
 * Click handlers ignore input while the info view is active and hand control to GameManager
 * events. Returning home through the close button is counted, and every sixth return shows a full
 * board.
 */
using UnityEngine;
using UnityEngine.UI;

using Solleren;

/// <summary>
/// 共通UIを管理するスクリプト
/// </summary>
public class CommonUIController : BaseUIControllerBehaviour<CommonUIController>
{
    #region private関数

    /// <summary>
    /// アニメーション
    /// </summary>
    private static Animation UIAnimation;


    /// <summary>
    /// レクトトランスフォーム
    /// </summary>
    [Header("RectTransform")]
    [SerializeField] RectTransform AppCloseBtnRT, HintDialogAppBtnRT, InfoBtnRT;


    /// <summary>
    /// ボタン
    /// </summary>
    [Header("Button")]
    [SerializeField] Button AppCloseBtn, HintDialogAppBtn, InfoBtn;


    /// <summary>
    /// ヒントバッチ
    /// </summary>
    [Header("HintBatch")]
    [SerializeField] Image BatchImage;

    #endregion


    #region private関数

    /// <summary>
    /// アプリを閉じるボタン実行回数
    /// </summary>
    private static int m_CloseAppActionCount;

    #endregion


    #region Unity関数

    protected override void Awake()
    {
        base.Awake();


        // 初期化
        Instance.InitAwake();
    }

    private void Start()
    {
        // 初期化
        InitStart();
    }

    #endregion


    #region private関数

    /// <summary>
    /// 初期化
    /// </summary>
    private void InitAwake() {
        // UIAnimation is static, so it holds the Animation of whichever instance ran Awake last.
        UIAnimation = GetComponent<Animation>();

        // The close button starts past the right edge: anchorMin becomes (1, 0.898) and anchorMax
        // (1.096, 0.952), so the anchorMin.x >= 1.0 test in OnUISlideIn reads it as hidden.
        AppCloseBtnRT.anchorMin = Vector2.right + Vector2.up * 0.898f;
        AppCloseBtnRT.anchorMax = new Vector2(1.096f, 0.952f);

        // The hint and info buttons start left of the screen with anchorMax.x at 0, which is the
        // hidden state tested by anchorMax.x <= 0 below.
        HintDialogAppBtnRT.anchorMin = new Vector2(-0.0593f, 0.919f);
        HintDialogAppBtnRT.anchorMax = Vector2.up * 0.9525f;

        InfoBtnRT.anchorMin = new Vector2(-0.0731f, 0.917f);
        InfoBtnRT.anchorMax = Vector2.up * 0.9555f;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void InitStart() {
        // The counter is static, so it is shared across instances and is zeroed each time one
        // starts.
        m_CloseAppActionCount = 0;


        // ヒントバッチ
        Instance.OnSetBatchEnable(false);
    }

    /// <summary>
    /// ヒントバッチ描画セット
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    public void OnSetBatchEnable(bool enable)
    {
        BatchImage.enabled = enable;
    }


    #endregion


    #region ボタン関数

    /// <summary>
    /// アプリ閉じる確認
    /// </summary>
    public void OnClickAppClose() {
        // Taps are ignored while the info view is open; the same guard opens the other two
        // handlers.
        if(InfoUIController.Instance.IsInfoActive) {
            return;
        }

        switch(GameManager.CurrentGameEvent) {
            // Leaving GOOLE_APP re-enables all three buttons and returns to the previous event.
            case GameEvent.GOOLE_APP:
                Instance.OnSwitchClickEnabled(true, new CommonUIType[]{CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN, CommonUIType.APP_CLOSE_BTN});
                GameManager.Instance.OnSwitchEvent(GameManager.PreviousGameEvent);
                break;

            case GameEvent.SOLLEREN_APPS:
                // One history entry is dropped first, and CurrentGameEvent is read only after
                // that, so the switch target is whatever OnDecreaseEventHistory leaves there.
                GameManager.Instance.OnDecreaseEventHistory(1);

                Instance.OnSwitchClickEnabled(true, new CommonUIType[]{CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN, CommonUIType.APP_CLOSE_BTN});
                HomeCanvasController.Instance.OnSwitchWebviewEnable(false);
                GameManager.Instance.OnSwitchEvent(GameManager.CurrentGameEvent);
                break;

            // Any other event simply switches back to the previous one.
            default:
                GameManager.Instance.OnSwitchEvent(GameManager.PreviousGameEvent);
                break;
        }


        // ホームに戻った場合
        if(GameManager.CurrentGameEvent == GameEvent.HOME) {
            // Counted only when the switch above lands on HOME, where the close button slides out.
            m_CloseAppActionCount++;
            Instance.OnUISlideOut(CommonUIType.APP_CLOSE_BTN);

            // A full board shows on counts 6, 12, 18 and so on; the counter is reset only in
            // InitStart.
            if(m_CloseAppActionCount % 6 == 0) {
                ThirdPartyManager.Instance.OnShowFullBoard(); 
            }
        }
    }

    /// <summary>
    /// ヒントダイアログ表示
    /// </summary>
    public void OnClickHintDialogApp() {
        if(InfoUIController.Instance.IsInfoActive) {
            return;
        }

        // Re-tapping while the movie hint dialog is already current does nothing.
        if(GameManager.CurrentGameEvent != GameEvent.MOVIE_HINT_DIALOG) {
            GameManager.Instance.OnSwitchEvent(GameEvent.MOVIE_HINT_DIALOG);
        }
    }

    /// <summary>
    /// 情報
    /// </summary>
    public void OnClickInfo() {
        if(InfoUIController.Instance.IsInfoActive) {
            return;
        }

        // All three buttons are disabled before entering INFO; this controller re-enables them
        // only through OnSwitchClickEnabled calls made elsewhere in these handlers or by other
        // callers.
        Instance.OnSwitchClickEnabled(false, new CommonUIType[]{CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN});
        GameManager.Instance.OnSwitchEvent(GameEvent.INFO);
    }

    #endregion


    #region メッソド

    /// <summary>
    /// クリックの可不可セット
    /// <param name="types">Types.</param>
    /// </summary>
    public void OnSwitchClickEnabled(bool enabled, params CommonUIType[] types) {
        // An empty list does nothing, unknown types are ignored, and duplicates just set the same
        // flag again.
        foreach(CommonUIType type in types) {
            switch(type) {
                case CommonUIType.APP_CLOSE_BTN:
                    Instance.AppCloseBtn.interactable = enabled;
                    break;

                case CommonUIType.HINT_DIALOG_APP_BTN:
                    Instance.HintDialogAppBtn.interactable = enabled;
                    break;

                case CommonUIType.INFO_BTN:
                    Instance.InfoBtn.interactable = enabled;
                    break;
            }
        }
    }


    /// <summary>
    /// UIのスライドイン
    /// <param name="types">Types.</param>
    /// </summary>
    public void OnUISlideIn(params CommonUIType[] types) {
        foreach(CommonUIType type in types) {
            switch(type) {
                case CommonUIType.APP_CLOSE_BTN:
                    // The clip plays only while the button is off-screen, so repeated calls do not
                    // replay it; the current anchor x is the only record of visibility.
                    if(Instance.AppCloseBtnRT.anchorMin.x >= 1.0f) {
                        Instance.AnimAppCloseBtnSlideIn();
                    }
                    break;

                case CommonUIType.HINT_DIALOG_APP_BTN:
                    // A hint or info button is hidden while its anchorMax.x is at or below 0.
                    if(Instance.HintDialogAppBtnRT.anchorMax.x <= 0.0f) {
                        Instance.AnimHintDialogAppBtnSlideIn();
                    }
                    break;

                case CommonUIType.INFO_BTN:
                    if(Instance.InfoBtnRT.anchorMax.x <= 0.0f) {
                        Instance.AnimInfoBtnSlideIn();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// UIのスライドアウト
    /// <param name="types">Types.</param>
    /// </summary>
    public void OnUISlideOut(params CommonUIType[] types) {
        foreach(CommonUIType type in types) {
            switch(type) {
                case CommonUIType.APP_CLOSE_BTN:
                    // This mirrors the slide-in: the clip plays only while the close button's
                    // anchorMin.x is still below 1.0, that is, on-screen.
                    if(Instance.AppCloseBtnRT.anchorMin.x < 1.0f) {
                        Instance.AnimAppCloseBtnSlideOut();
                    }
                    break;

                case CommonUIType.HINT_DIALOG_APP_BTN:
                    // A positive anchorMax.x means the hint button is showing, so it can slide
                    // out.
                    if(Instance.HintDialogAppBtnRT.anchorMax.x > 0.0f) {
                        Instance.AnimHintDialogAppBtnSlideOut();
                    }
                    break;

                case CommonUIType.INFO_BTN:
                    // The info button uses the same positive anchorMax.x test.
                    if(Instance.InfoBtnRT.anchorMax.x > 0.0f) {
                        Instance.AnimInfoBtnSlideOut();
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// アニメーション再生
    /// </summary>
    private void AnimAppCloseBtnSlideIn()
    {
        // Animation.Play stops other clips on the same layer by default. Each button owns one
        // layer (close 1, hint 2, info 3), so moving one button never halts another.
        UIAnimation["CommonUI@AppCloseBtnSlideIn"].layer = 1;
        UIAnimation.Play("CommonUI@AppCloseBtnSlideIn");
    }

    /// <summary>
    /// アニメーションイベント
    /// </summary>
    private void AnimAppCloseBtnSlideInCmp() {
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    private void AnimAppCloseBtnSlideOut()
    {
        // This shares layer 1 with the slide-in, so it cuts off a close-button slide-in that is
        // still playing.
        UIAnimation["CommonUI@AppCloseBtnSlideOut"].layer = 1;
        UIAnimation.Play("CommonUI@AppCloseBtnSlideOut");
    }

    /// <summary>
    /// アニメーションイベント
    /// </summary>
    private void AnimAppCloseBtnSlideOutCmp() {
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    private void AnimHintDialogAppBtnSlideIn()
    {
        // Layer 2 is shared only by the hint button's two clips.
        UIAnimation["CommonUI@HintDialogAppBtnSlideIn"].layer = 2;
        UIAnimation.Play("CommonUI@HintDialogAppBtnSlideIn");
    }

    /// <summary>
    /// アニメーションイベント
    /// </summary>
    private void AnimHintDialogAppBtnSlideInCmp() {
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    private void AnimHintDialogAppBtnSlideOut()
    {
        // Playing this stops a hint slide-in still running on layer 2.
        UIAnimation["CommonUI@HintDialogAppBtnSlideOut"].layer = 2;
        UIAnimation.Play("CommonUI@HintDialogAppBtnSlideOut");
    }

    /// <summary>
    /// アニメーションイベント
    /// </summary>
    private void AnimHintDialogAppBtnSlideOutCmp() {
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    private void AnimInfoBtnSlideIn()
    {
        // Layer 3 belongs to the info button's clips.
        UIAnimation["CommonUI@InfoBtnSlideIn"].layer = 3;
        UIAnimation.Play("CommonUI@InfoBtnSlideIn");
    }

    /// <summary>
    /// アニメーションイベント
    /// </summary>
    private void AnimInfoBtnSlideInCmp() {
    }

    /// <summary>
    /// アニメーション再生
    /// </summary>
    private void AnimInfoBtnSlideOut()
    {
        // This replaces any info slide-in still playing on layer 3.
        UIAnimation["CommonUI@InfoBtnSlideOut"].layer = 3;
        UIAnimation.Play("CommonUI@InfoBtnSlideOut");
    }

    /// <summary>
    /// アニメーションイベント
    /// </summary>
    private void AnimInfoBtnSlideOutCmp() {
    }

    #endregion
}
