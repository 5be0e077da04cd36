/*
 * Drives transitions between the game's additively loaded scenes, deciding what to load, unload or
 * only re-initialise from the pair GameManager.CurrentGameEvent and GameManager.PreviousGameEvent.
 * OnSwitchScene is the entry point: with NONE or SPRITE it goes straight to LoadSwitchCoreData,
 * while other types run SwitchAnimation. For FADE_SLOWLY, SwitchAnimation plays a fade-in, and the
 * fade-in completion handler then starts LoadSwitchCoreData. Two static flags pass state across
 * frames: SwitchAnimation waits for IsSceneLoaded before playing the fade-out, and the fade-out
 * completion handler sets IsSwitchAnimationEnded, which releases actions queued through
 * OnSwitchOutAnimationEndedCallback. Every coroutine runs on GameManager.Instance and advances one
 * frame at a time, and OnConvertSceneName supplies the scene name used by every load, unload and
 * activation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Solleren {
    /// <summary>
    /// Loads and unloads scenes in Additive mode, so several scenes can be open at once, such as
    /// the home screen with an app scene on top. Which scene is active and which stay loaded is
    /// decided for each event pair in LoadSwitchCoreData.
    /// </summary>
    public class SceneLoadManager : BaseManagerBehaviour<SceneLoadManager> {
        /// <summary>
        /// Set false when SwitchAnimation starts. SwitchAnimation then polls it every frame and
        /// keeps the cover up until it turns true. No method in this class sets it true.
        /// </summary>
        public static bool IsSceneLoaded { get; set; }
        /// <summary>
        /// Set true by the fade-out completion handlers and cleared by SwitchUIEndedCallback once
        /// it has run its action, so each true value releases one waiting callback.
        /// </summary>
        public static bool IsSwitchAnimationEnded { get; set; }

        /// <summary>
        /// Legacy Animation component whose clips SwitchAnimation starts by name, so the clip names
        /// used there must match clips assigned to this component.
        /// </summary>
        [SerializeField] private Animation UIAnimation;

        [SerializeField] private Image SpriteMaskImage;

        #region UI Animation Control Methods

        /// <summary>
        /// Coroutines are started on GameManager.Instance rather than on this component, so their
        /// lifetime follows that object. NONE and SPRITE skip SwitchAnimation and begin the load
        /// work at once. Every other type goes through SwitchAnimation first.
        /// </summary>
        public void OnSwitchScene(SwitchAnimType type) {
            if (type == SwitchAnimType.SPRITE || type == SwitchAnimType.NONE) {
                GameManager.Instance.StartCoroutine(LoadSwitchCoreData());
            } else {
                GameManager.Instance.StartCoroutine(SwitchAnimation(type));
            }
        }

        /// <summary>
        /// Waits one frame, then acts on the current event and, in most branches, the previous one.
        /// Scene branches load the new scene additively and make it active before unloading the old
        /// one. Overlays such as dialogs, INFO and STORY_TALK only re-initialise their controller.
        /// Every top-level branch except ENDING and SOLLEREN_APPS then shows or hides the ad
        /// banner; DELETE_DATA_DIALOG does so only when not coming from TITLE. An event with no
        /// case does nothing.
        /// </summary>
        private IEnumerator LoadSwitchCoreData() {
            yield return UtilityManager.OneFrame;

            // 判斷下一個場景類型來登入相對應的 API。
            switch (GameManager.CurrentGameEvent) {
                case GameEvent.TITLE:
                    // From the delete-data dialog nothing is loaded, because the title scene is
                    // still underneath. Otherwise the title scene is loaded and made active, one
                    // frame passes, and then the previous scene is unloaded.
                    switch (GameManager.PreviousGameEvent) {
                        case GameEvent.PROLOGUE: {
                            yield return LoadScene(GameManager.CurrentGameEvent);
                            yield return UtilityManager.OneFrame;
                            SceneManager.UnloadSceneAsync(OnConvertSceneName(GameManager.PreviousGameEvent));
                        }
                            break;
                        case GameEvent.DELETE_DATA_DIALOG: {
                            // Note 對話框狀況，因為會覆蓋在最上層，不需要做任何處理。
                        }
                            break;
                        case GameEvent.ENDING: {
                            yield return LoadScene(GameManager.CurrentGameEvent);
                            yield return UtilityManager.OneFrame;
                            SceneManager.UnloadSceneAsync(OnConvertSceneName(GameManager.PreviousGameEvent));
                        }
                            break;
                        // Reached from events such as app scenes, where the home scene can still
                        // be loaded beneath the previous one. HOME is therefore unloaded as well,
                        // unless it was the previous scene and the line above already unloaded it.
                        // Example: SETTING to TITLE unloads Setting_Scene and Home_Scene, while
                        // HOME to TITLE unloads Home_Scene once.
                        default: {
                            yield return LoadScene(GameManager.CurrentGameEvent);
                            yield return UtilityManager.OneFrame;
                            SceneManager.UnloadSceneAsync(OnConvertSceneName(GameManager.PreviousGameEvent));
                            // 防範遊戲重置時關閉場景的異常情況。
                            if (GameManager.PreviousGameEvent != GameEvent.HOME) {
                                SceneManager.UnloadSceneAsync(OnConvertSceneName(GameEvent.HOME));
                            }
                        }
                            break;
                    }

                    // The banner is hidden after every TITLE sub-case, including the dialog one
                    // that loads nothing.
                    ThirdPartyManager.Instance.OnHideAdNendBanner();
                    break;

                // The prologue always replaces whatever scene was previous, with the same load,
                // wait and unload order as the title branch.
                case GameEvent.PROLOGUE: {
                    yield return LoadScene(GameManager.CurrentGameEvent);
                    yield return UtilityManager.OneFrame;
                    SceneManager.UnloadSceneAsync(OnConvertSceneName(GameManager.PreviousGameEvent));
                }
                    ThirdPartyManager.Instance.OnHideAdNendBanner();
                    break;

                // From TITLE the warning scene is loaded over it and the title is unloaded. A
                // repeated WARNING event only re-initialises the controller already loaded, and
                // any other previous event loads nothing.
                case GameEvent.WARNING: {
                    switch (GameManager.PreviousGameEvent) {
                        case GameEvent.TITLE: {
                            yield return LoadScene(GameManager.CurrentGameEvent);
                            yield return UtilityManager.OneFrame;
                            SceneManager.UnloadSceneAsync(OnConvertSceneName(GameManager.PreviousGameEvent));
                        }
                            break;
                        case GameEvent.WARNING: {
                            WarningSceneController.Instance.OnInit();
                        }
                            break;
                    }

                    ThirdPartyManager.Instance.OnHideAdNendBanner();
                }
                    break;

                // From TITLE or PROLOGUE the home scene is loaded and the previous scene unloaded,
                // here without the extra frame the other branches wait. From an app the home scene
                // is already loaded underneath, so only the zoom-in plays while the app scales out
                // and is unloaded. From a popup the event history is stepped back instead, and any
                // other previous event loads nothing.
                case GameEvent.HOME: {
                    switch (GameManager.PreviousGameEvent) {
                        // (1)考慮進遊戲與回主畫面後，會重新判斷顯示文案(Line登入或進遊戲)。
                        // (2)效能考量，無須再重新載入場景。以上兩個條件，只有重新進遊戲時需要重新進場景。
                        case GameEvent.TITLE:
                        case GameEvent.PROLOGUE: {
                            yield return LoadScene(GameManager.CurrentGameEvent);
                            SceneManager.UnloadSceneAsync(OnConvertSceneName(GameManager.PreviousGameEvent));
                        }
                            break;
                        case GameEvent.SETTING:
                        case GameEvent.MESSAGE_APP:
                        case GameEvent.CALENDAR_APP:
                        case GameEvent.MEMO_APP:
                        case GameEvent.TELL_APP:
                        case GameEvent.PICTURE_APP:
                        case GameEvent.GOOLE_APP:
                        case GameEvent.LIEE_APP:
                        case GameEvent.INSTOGLAM_APP:
                        case GameEvent.TWILLER_APP:
                        case GameEvent.DIARY_APP:
                        case GameEvent.CAMERA_APP:
                        case GameEvent.DIVINATION_APP:
                        case GameEvent.LOVE_APP:
                        case GameEvent.MONEY_APP:
                        case GameEvent.TRAIN_APP:
                        case GameEvent.PASSWORD_APP: {
                            // The zoom-in is started before UnLoadSceneWaitScaleOut, so it plays
                            // alongside the app's scale-out. This coroutine resumes only after the
                            // app scene's unload has been started.
                            HomeCanvasController.Instance.OnPlayAnimZoomIn();
                            yield return UnLoadSceneWaitScaleOut(GameManager.PreviousGameEvent, GameManager.CurrentGameEvent);
                        }
                            break;
                        // (3)處理彈出對話框再返回主畫面。CommentId = 78
                        case GameEvent.MOVIE_HINT_DIALOG:
                        case GameEvent.HINT_DIALOG:
                        case GameEvent.REVIEW_DIALOG: {
                            GameManager.Instance.OnDecreaseEventHistory(2); // 退兩次(HINT_DIALOG , GameEvent.DIALOG)。
                        }
                            break;
                        case GameEvent.INFO: {
                            GameManager.Instance.OnDecreaseEventHistory(2); // 退兩次(INFO , GameEvent.DIALOG)。
                        }
                            break;
                        case GameEvent.STORY_TALK: {
                            GameManager.Instance.OnDecreaseEventHistory(2); // 退兩次(STORY_TALK , GameEvent.DIALOG)。
                        }
                            break;
                    }

                    // Shown for every HOME sub-case, including those that load nothing.
                    ThirdPartyManager.Instance.OnShowAdNendBanner();
                }
                    break;

                case GameEvent.SETTING:
                case GameEvent.MESSAGE_APP:
                case GameEvent.CALENDAR_APP:
                case GameEvent.MEMO_APP:
                case GameEvent.TELL_APP:
                case GameEvent.PICTURE_APP:
                case GameEvent.GOOLE_APP:
                case GameEvent.LIEE_APP:
                case GameEvent.INSTOGLAM_APP:
                case GameEvent.TWILLER_APP:
                case GameEvent.DIARY_APP:
                case GameEvent.CAMERA_APP:
                case GameEvent.DIVINATION_APP:
                case GameEvent.LOVE_APP:
                case GameEvent.MONEY_APP:
                case GameEvent.TRAIN_APP:
                // From HOME the app scene is loaded additively and made active while the home
                // scene stays loaded underneath, which is why the HOME branch does not reload it
                // on return. Coming back from a popup only steps the history back. From another
                // app or any unlisted event nothing is loaded.
                case GameEvent.PASSWORD_APP: {
                    switch (GameManager.PreviousGameEvent) {
                        // (1)處理彈出對話框再返回主畫面。CommentId = 78
                        case GameEvent.MOVIE_HINT_DIALOG:
                        case GameEvent.HINT_DIALOG:
                        case GameEvent.REVIEW_DIALOG: {
                            GameManager.Instance.OnDecreaseEventHistory(2); // 退兩次(HINT_DIALOG , GameEvent.DIALOG)。
                        }
                            break;
                        case GameEvent.DELETE_DATA_DIALOG: {
                            // Note 對話框狀況，因為會覆蓋在最上層，不需要做任何處理。
                        }
                            break;
                        case GameEvent.INFO: {
                            GameManager.Instance.OnDecreaseEventHistory(2); // 退兩次(INFO , GameEvent.DIALOG)。
                        }
                            break;
                        case GameEvent.STORY_TALK: {
                            GameManager.Instance.OnDecreaseEventHistory(2); // 退兩次(STORY_TALK , GameEvent.DIALOG)。
                        }
                            break;
                        // 從主畫面直接做到此分支，所以需要載入場景。
                        case GameEvent.HOME: {
                            yield return LoadScene(GameManager.CurrentGameEvent);
                        }
                            break;
                    }

                    ThirdPartyManager.Instance.OnShowAdNendBanner();
                }
                    break;

                // Popup dialogs load no scene here; the dialog controller is re-initialised in
                // place and the banner is shown.
                case GameEvent.MOVIE_HINT_DIALOG:
                case GameEvent.HINT_DIALOG:
                case GameEvent.REVIEW_DIALOG: {
                    DialogUIController.Instance.OnInit();
                    ThirdPartyManager.Instance.OnShowAdNendBanner();
                }
                    break;

                // Uses the same dialog controller as the popups above. The banner is left as it
                // was when this dialog opens over the title.
                case GameEvent.DELETE_DATA_DIALOG: {
                    DialogUIController.Instance.OnInit();

                    if (GameManager.PreviousGameEvent != GameEvent.TITLE) {
                        ThirdPartyManager.Instance.OnShowAdNendBanner();
                    }
                }
                    break;

                // INFO and STORY_TALK also only re-initialise their own controllers, but they hide
                // the banner.
                case GameEvent.INFO: {
                    InfoUIController.Instance.OnInit();
                    ThirdPartyManager.Instance.OnHideAdNendBanner();
                }
                    break;

                case GameEvent.STORY_TALK: {
                    StoryMessageUIController.Instance.OnInit();
                    ThirdPartyManager.Instance.OnHideAdNendBanner();
                }
                    break;

                // Both the previous scene and the home scene are unloaded after the news scene
                // becomes active. Example: from MESSAGE_APP, MessageApp_Scene and Home_Scene are
                // both unloaded.
                case GameEvent.NEWS: {
                    yield return LoadScene(GameManager.CurrentGameEvent);
                    yield return UtilityManager.OneFrame;
                    SceneManager.UnloadSceneAsync(OnConvertSceneName(GameManager.PreviousGameEvent));
                    // 關閉場景，來自哪個場景不影響，因為結局動畫一定有幾個APP場景。
                    SceneManager.UnloadSceneAsync(OnConvertSceneName(GameEvent.HOME));
                    ThirdPartyManager.Instance.OnHideAdNendBanner();
                }
                    break;

                // Unloads News_Scene by name whatever the previous event was, so ENDING expects
                // NEWS to be the scene it replaces. The banner is left unchanged.
                case GameEvent.ENDING: {
                    yield return LoadScene(GameManager.CurrentGameEvent);
                    yield return UtilityManager.OneFrame;
                    SceneManager.UnloadSceneAsync(OnConvertSceneName(GameEvent.NEWS));
                }
                    break;

                // Opens the web view through the home canvas without loading or unloading any
                // scene, and leaves the banner as it is.
                case GameEvent.SOLLEREN_APPS: {
                    HomeCanvasController.Instance.OnInitWebview();
                }
                    break;
            }
        }

        /// <summary>
        /// Waits a frame, starts an additive load and polls the AsyncOperation once per frame until
        /// isDone. It waits one more frame before making the new scene active, so objects created
        /// afterwards belong to it. The previous scene is not touched; callers unload it themselves
        /// after this coroutine finishes.
        /// </summary>
        private IEnumerator LoadScene(GameEvent loadScene) {
            yield return UtilityManager.OneFrame;
            var sceneAsync = SceneManager.LoadSceneAsync(OnConvertSceneName(loadScene), LoadSceneMode.Additive);

            while (!sceneAsync.isDone) {
                yield return UtilityManager.OneFrame;
            }

            yield return UtilityManager.OneFrame;
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(OnConvertSceneName(loadScene)));
        }

        /// <summary>
        /// unLoadScene must be SETTING or one of the listed app events. The target scene is made
        /// active first. The matching canvas controller then starts its scale-out, and the matching
        /// scene controller's IsSceneActive is polled once per frame until it reads false; only
        /// then is the scene unloaded. For an event outside the list the flag is never updated, so
        /// the loop keeps polling and nothing is unloaded.
        /// </summary>
        private IEnumerator UnLoadSceneWaitScaleOut(GameEvent unLoadScene, GameEvent setActiveScene) {
            // note 關閉場景前，設定 Gauze Script 場景生效，原因是避免背景 Group、拍照等按鈕互動無反應。
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(OnConvertSceneName(setActiveScene)));

            yield return UtilityManager.OneFrame;
            // Both switches here must list the same events, so a new app needs a case in each and
            // a name in OnConvertSceneName.
            switch (unLoadScene) {
                case GameEvent.SETTING: {
                    SettingCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.MESSAGE_APP: {
                    MessageAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.CALENDAR_APP: {
                    CalendarAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.MEMO_APP: {
                    MemoAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.TELL_APP: {
                    TellAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.PICTURE_APP: {
                    PictureAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.GOOLE_APP: {
                    GooleAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.LIEE_APP: {
                    LIEEAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.INSTOGLAM_APP: {
                    InstoglamAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.TWILLER_APP: {
                    TwillerAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.DIARY_APP: {
                    DiaryAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.CAMERA_APP: {
                    CameraAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.DIVINATION_APP: {
                    DivinationAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.LOVE_APP: {
                    LoveAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.MONEY_APP: {
                    MoneyAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.TRAIN_APP: {
                    TrainAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
                case GameEvent.PASSWORD_APP: {
                    PasswordAppCanvasController.Instance.OnAnimScaleOut();
                }
                    break;
            }

            // Starts true so the loop body runs at least once, which means at least one frame
            // always passes even if the scene already reports inactive.
            var isUnLoadSceneActive = true;

            while (isUnLoadSceneActive) {
                switch (unLoadScene) {
                    case GameEvent.SETTING: {
                        isUnLoadSceneActive = SettingSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.MESSAGE_APP: {
                        isUnLoadSceneActive = MessageAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.CALENDAR_APP: {
                        isUnLoadSceneActive = CalendarAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.MEMO_APP: {
                        isUnLoadSceneActive = MemoAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.TELL_APP: {
                        isUnLoadSceneActive = TellAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.PICTURE_APP: {
                        isUnLoadSceneActive = PictureAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.GOOLE_APP: {
                        isUnLoadSceneActive = GooleAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.LIEE_APP: {
                        isUnLoadSceneActive = LIEEAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.INSTOGLAM_APP: {
                        isUnLoadSceneActive = InstoglamAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.TWILLER_APP: {
                        isUnLoadSceneActive = TwillerAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.DIARY_APP: {
                        isUnLoadSceneActive = DiaryAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.CAMERA_APP: {
                        isUnLoadSceneActive = CameraAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.DIVINATION_APP: {
                        isUnLoadSceneActive = DivinationAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.LOVE_APP: {
                        isUnLoadSceneActive = LoveAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.MONEY_APP: {
                        isUnLoadSceneActive = MoneyAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.TRAIN_APP: {
                        isUnLoadSceneActive = TrainAppSceneController.IsSceneActive;
                    }
                        break;
                    case GameEvent.PASSWORD_APP: {
                        isUnLoadSceneActive = PasswordAppSceneController.IsSceneActive;
                    }
                        break;
                }

                yield return UtilityManager.OneFrame;
            }

            // The unload is started without waiting for it to complete, so the caller continues
            // while it is still in progress.
            SceneManager.UnloadSceneAsync(OnConvertSceneName(unLoadScene));
        }

        #endregion

        #region Switch Animation Methods

        /// <summary>
        /// Clears both flags, waits one frame and plays the cover animation for the type. It then
        /// polls IsSceneLoaded every frame, and once it is true plays the matching fade-out and
        /// ends. Only FADE_SLOWLY has clips; for other types both switches do nothing and the
        /// coroutine only waits for the flag.
        /// </summary>
        private IEnumerator SwitchAnimation(SwitchAnimType type) {
            IsSceneLoaded = false;
            IsSwitchAnimationEnded = false;

            yield return UtilityManager.OneFrame;
            switch (type) {
                case SwitchAnimType.FADE_SLOWLY: {
                    UIAnimation.Play("SceneLoad@FadeInSlowly");
                }
                    break;
            }

            while (true) {
                if (IsSceneLoaded) {
                    switch (type) {
                        case SwitchAnimType.FADE_SLOWLY: {
                            UIAnimation.Play("SceneLoad@FadeOutSlowly");
                        }
                            break;
                    }

                    break;
                }

                yield return UtilityManager.OneFrame;
            }
        }

        /// <summary>
        /// Runs the action after the switch-out animation has finished. The wait runs as a
        /// coroutine on GameManager.Instance, so this returns immediately.
        /// </summary>
        public void OnSwitchOutAnimationEndedCallback(Action action) {
            GameManager.Instance.StartCoroutine(SwitchUIEndedCallback(action));
        }

        /// <summary>
        /// Polls IsSwitchAnimationEnded every frame. On the first frame it reads true, the action
        /// runs and the flag is reset. If several callbacks are waiting, only the first to see the
        /// flag runs for that one ending, and the rest wait for the next. The action must not be
        /// null.
        /// </summary>
        private IEnumerator SwitchUIEndedCallback(Action action) {
            while (true) {
                if (IsSwitchAnimationEnded) {
                    action();
                    IsSwitchAnimationEnded = false;
                    action = null;
                    break;
                }

                yield return UtilityManager.OneFrame;
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Maps an event to the scene name used for loading, unloading and SetActiveScene, so each
        /// string must match a scene in the build. An event without a scene of its own falls
        /// through to Boot_Scene; for example, SOLLEREN_APPS and INFO both give Boot_Scene.
        /// </summary>
        public string OnConvertSceneName(GameEvent ge) {
            if (ge == GameEvent.TITLE) return "Title_Scene";
            if (ge == GameEvent.WARNING) return "Warning_Scene";
            if (ge == GameEvent.PROLOGUE) return "Prologue_Scene";
            if (ge == GameEvent.HOME) return "Home_Scene";
            if (ge == GameEvent.SETTING) return "Setting_Scene";
            if (ge == GameEvent.MESSAGE_APP) return "MessageApp_Scene";
            if (ge == GameEvent.CALENDAR_APP) return "CalendarApp_Scene";
            if (ge == GameEvent.MEMO_APP) return "MemoApp_Scene";
            if (ge == GameEvent.TELL_APP) return "TellApp_Scene";
            if (ge == GameEvent.PICTURE_APP) return "PictureApp_Scene";
            if (ge == GameEvent.GOOLE_APP) return "GooleApp_Scene";
            if (ge == GameEvent.LIEE_APP) return "LIEEApp_Scene";
            if (ge == GameEvent.INSTOGLAM_APP) return "InstoglamApp_Scene";
            if (ge == GameEvent.TWILLER_APP) return "TwillerApp_Scene";
            if (ge == GameEvent.DIARY_APP) return "DiaryApp_Scene";
            if (ge == GameEvent.DIALOG) return "Dialog_Scene";
            if (ge == GameEvent.CAMERA_APP) return "CameraApp_Scene";
            if (ge == GameEvent.NEWS) return "News_Scene";
            if (ge == GameEvent.ENDING) return "Ending_Scene";
            if (ge == GameEvent.DIVINATION_APP) return "DivinationApp_Scene";
            if (ge == GameEvent.LOVE_APP) return "LoveApp_Scene";
            if (ge == GameEvent.MONEY_APP) return "MoneyApp_Scene";
            if (ge == GameEvent.TRAIN_APP) return "TrainApp_Scene";
            if (ge == GameEvent.PASSWORD_APP) return "PasswordApp_Scene";
            return "Boot_Scene"; // 無任何場景。
        }

        #endregion

        #region Animation Callbcak Methods

        /// <summary>
        /// Called by name from animation events in the clips. The in-complete handlers start
        /// LoadSwitchCoreData on GameManager.Instance, and the out-complete handlers set
        /// IsSwitchAnimationEnded, which wakes SwitchUIEndedCallback.
        /// </summary>
        private void OnAnimEventSpriteInComplete() {
            GameManager.Instance.StartCoroutine(LoadSwitchCoreData());
        }

        private void OnAnimEventSpriteOutComplete() {
            IsSwitchAnimationEnded = true;
        }
        
        /// <summary>
        /// Works the same as the sprite pair: fade-in completion begins the scene work, and
        /// fade-out completion ends the switch.
        /// </summary>
        private void OnAnimEventFadeInSlowlyComplete() {
            GameManager.Instance.StartCoroutine(LoadSwitchCoreData());
        }

        private void OnAnimEventFadeOutSlowlyComplete() {
            IsSwitchAnimationEnded = true;
        }
        
        #endregion
    }
}
