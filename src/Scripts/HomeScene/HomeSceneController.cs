/*
 * Loads the home screen data. It parses the home JSON into HomeData, indexes the app list by
 * GameEvent, initialises the home canvas with a zoom-in delayed by 0.75 seconds, and indexes the
 * settings JSON the same way. Other scenes read these statics; the calendar, for example, takes
 * its current date from HomeData. On Start the hint and info buttons are queued to slide in once
 * the switch-out animation ends, and the scene is flagged loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Solleren;

public class HomeSceneController : BaseSceneControllerBehaviour<HomeSceneController>
{
	// Static Field
	public static HomeClass HomeData;
	public static Dictionary<GameEvent, AppClass> AppHomeDataDic;
	public static Dictionary<GameEvent, SettingClass> SettingDic;

    void Start()
    {
        HomeSceneController.Instance.Init();
        // Registered before IsSceneLoaded is set, so the callback is in place by the time the
        // loader is told the scene is ready.
        SceneLoadManager.Instance.OnSwitchOutAnimationEndedCallback(InitBeforeSwitchAnimed);
        SceneLoadManager.IsSceneLoaded = true;
    }

    void Init()
    {
        string jsonData_Home = LoadManager.Instance.OnGetJson(JsonType.HOME);
        HomeData = JsonUtility.FromJson<HomeClass>(jsonData_Home);

        AppHomeDataDic = new Dictionary<GameEvent, AppClass>();

        // An unmatched tag becomes CALENDAR_APP, so two entries that resolve to the same event
        // make Add throw.
        foreach (AppClass appData in HomeData.AppList)
            AppHomeDataDic.Add(HomeSceneController.Instance.ConvertStrToGameEvent(appData.AppTag), appData);

        // ----- 各UI初期化
        HomeCanvasController.Instance.OnInit();
        UtilityManager.Instance.OnInvoke(HomeCanvasController.Instance.OnPlayAnimZoomIn, 0.75f);

        // ----- 設定JSON Request
        SettingDic = new Dictionary<GameEvent, SettingClass>();

        string jsonData_Setting = LoadManager.Instance.OnGetJson(JsonType.SETTING);
        SettingClass[] settingDataList = JsonHelper.getJsonArray<SettingClass>(jsonData_Setting);
        foreach (SettingClass settingData in settingDataList)
            SettingDic.Add(HomeSceneController.Instance.ConvertStrToGameEvent(settingData.AppName), settingData);
    }

    void InitBeforeSwitchAnimed()
    {
        CommonUIController.Instance.OnUISlideIn(CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN);
    }

	public GameEvent ConvertStrToGameEvent(string appTag)
	{
		// Returned for any tag not listed below, null included.
		GameEvent evt = GameEvent.CALENDAR_APP;

		switch (appTag) {
			case "Calendar":
				evt = GameEvent.CALENDAR_APP;
				break;
			case "Message":
				evt = GameEvent.MESSAGE_APP;
				break;
			case "Picture":
				evt = GameEvent.PICTURE_APP;
				break;
			case "Memo":
				evt = GameEvent.MEMO_APP;
				break;
			case "Tell":
				evt = GameEvent.TELL_APP;
				break;
			case "Setting":
				evt = GameEvent.SETTING;
				break;
			case "LIEE":
				evt = GameEvent.LIEE_APP;
				break;
			case "Instoglam":
				evt = GameEvent.INSTOGLAM_APP;
				break;
			case "Twiller":
				evt = GameEvent.TWILLER_APP;
				break;
			case "Goole":
				evt = GameEvent.GOOLE_APP;
				break;
			case "Diary":
				evt = GameEvent.DIARY_APP;
				break;
			case "Camera":
				evt = GameEvent.CAMERA_APP;
				break;
			case "Divination":
				evt = GameEvent.DIVINATION_APP;
				break;
			case "Money":
				evt = GameEvent.MONEY_APP;
				break;
			case "Love":
				evt = GameEvent.LOVE_APP;
				break;
			case "Train":
				evt = GameEvent.TRAIN_APP;
				break;
			case "Password":
				evt = GameEvent.PASSWORD_APP;
				break;
		}
		return evt;
	}
}
