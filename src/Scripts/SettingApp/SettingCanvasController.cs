/*
 * Fills a settings list with one toggle row per entry of HomeSceneController.SettingDic and plays
 * the screen's scale-in and scale-out clips. Start hides the row template and runs the list build
 * on GameManager's coroutine runner, one row per frame. Each row's button flips its setting's IsON
 * and redraws the ON/OFF label. Clip events raise the app's info on scale-in and mark the scene
 * inactive on scale-out.
 */
using UnityEngine;
using UnityEngine.UI;
using Solleren;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class SettingCanvasController : BaseCanvasControllerBehaviour<SettingCanvasController>
{
    private static Animation UIAnimation; //Awake時に獲得

    [SerializeField] private RectTransform ContentRT;

    [Header("List")]
    [SerializeField] private ScrollRect ListScrollRect;
    [SerializeField] private Transform ListBaseNodeTF;

    #region 標準メソッド
    protected override void Awake()
    {
        base.Awake();

        Instance.InitAwake();
    }

    void Start ()
    {
        Instance.InitStart();
    }
    #endregion

    private void InitAwake()
    {
        UIAnimation = GetComponent<Animation>();
    }

    private void InitStart()
    {
        // The template is hidden so it never shows; each clone is switched on only after it has
        // been parented.
        Instance.ListBaseNodeTF.gameObject.SetActive(false);
        GameManager.Instance.StartCoroutine(Instance.InitList());
    }

    IEnumerator InitList()
    {
        foreach (var key in HomeSceneController.SettingDic.Keys)
        {
            //設定データ取得
            var setting = HomeSceneController.SettingDic[key];
            //ノードの生成
            var node = Instantiate(Instance.ListBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);

            //ONOFFの切り替え
            var onOffButton = node.transform.GetChild(1).GetComponent<Button>();
            // Row layout is fixed by index: child 0 is the title text, child 1 is the toggle
            // button, and the button's child 0 is its label.
            var onOffText = onOffButton.transform.GetChild(0).GetComponent<Text>();
            //タイトルの登録
            node.transform.GetChild(0).GetComponent<Text>().text = setting.Title;
            onOffText.text = setting.IsON ? "ON" : "OFF";

            //ボタンイベントの登録
            onOffButton.onClick.RemoveAllListeners();
            // Taps do nothing while an info popup is active. Otherwise the captured setting flips,
            // so ON becomes OFF and the label follows.
            onOffButton.onClick.AddListener(delegate {
                if (InfoUIController.Instance.IsInfoActive)
                    return;
                if (setting.InfoEvent.ActionType == InfoActiveType.CLICK)
                    InfoUIController.Instance.OnAddInfo(setting.InfoEvent);

                setting.IsON = !setting.IsON;
                onOffText.text = setting.IsON ? "ON" : "OFF";
            });

            //情報ノード設定
            node.GetComponent<NodeUIController>().InfoEvent = setting.InfoEvent;

            //ノードの配置
            node.transform.SetParent(ListScrollRect.content.transform, false);
            node.SetActive(true);
            // Waiting one frame per row spreads the cloning over several frames.
            yield return UtilityManager.OneFrame;
        }
    }
        
    public void OnAnimScaleIn()
    {
        UIAnimation.Play("Setting@ScaleIn");  
    }

    #region アニメーション終了時にイベントで呼ばれる
    private void AnimScaleInComplete()
    {
        // The current app's info is raised for both CLICK and SHOW types once the scale-in
        // finishes.
        var app = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
        if (app.InfoEvent.ActionType == InfoActiveType.CLICK || app.InfoEvent.ActionType == InfoActiveType.SHOW)
            InfoUIController.Instance.OnAddInfo(app.InfoEvent);
    }

    public void OnAnimScaleOut()
    {
        UIAnimation.Play("Setting@ScaleOut");  
    }

    private void AnimScaleOutComplete()
    {
        // Runs when the scale-out clip ends and marks the settings scene inactive.
        SettingSceneController.IsSceneActive = false;
    }
    #endregion
}
