using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Solleren.Host
{
    /// <summary>
    /// The scenes the Unity editor would hold: each scene's root objects with their tags and components, and the
    /// few array lengths and art the code indexes. Everything else a scene would hold is made blank by the engine.
    /// </summary>
    public static class SceneTable
    {
        public static void Register()
        {
            SceneManager.SceneTable.Clear();
            SceneManager.SceneTable["Boot_Scene"] = BuildBoot;
            SceneManager.SceneTable["Dialog_Scene"] = () => { };
            Scene("Title_Scene", typeof(TitleSceneController), typeof(TitleCanvasController));
            Scene("Warning_Scene", typeof(WarningSceneController), typeof(WarningCanvasController));
            Scene("Prologue_Scene", typeof(PrologueSceneContrller), typeof(PrologueCanvasController));
            Scene("Home_Scene", typeof(HomeSceneController), typeof(HomeCanvasController));
            Scene("Setting_Scene", typeof(SettingSceneController), typeof(SettingCanvasController));
            Scene("News_Scene", typeof(NewsSceneController), typeof(NewsCanvasController));
            Scene("Ending_Scene", typeof(EndingSceneController), typeof(EndingCanvasController));
            foreach (string app in new[] { "Message", "Calendar", "Memo", "Tell", "Picture", "Goole", "LIEE", "Instoglam",
                                           "Twiller", "Diary", "Camera", "Divination", "Love", "Money", "Train", "Password" })
                Scene(app + "App_Scene", GameType(app + "AppSceneController"), GameType(app + "AppCanvasController"));

            BlankScene.ArrayLengths.Clear();
            BlankScene.ArrayLengths["LIEEAppCanvasController.LockDotImages"] = 4;
            BlankScene.ArrayLengths["MoneyAppCanvasController.LockDotImages"] = 4;
            BlankScene.ArrayLengths["PasswordAppCanvasController.ColorLockImages"] = 4;
            BlankScene.ArrayLengths["DivinationAppCanvasController.AnswerBtns"] = 4;
        }

        static Type GameType(string name) => typeof(GameManager).Assembly.GetTypes().First(t => t.Name == name);

        /// <summary>A scene of a scene controller and its canvas.</summary>
        static void Scene(string name, Type sceneController, Type canvasController)
        {
            SceneManager.SceneTable[name] = () =>
            {
                new GameObject(sceneController.Name) { tag = "SceneController" }.AddComponent(sceneController);
                Component canvas = new GameObject(canvasController.Name) { tag = "CanvasController" }.AddComponent(canvasController);
                if (canvas is HomeCanvasController) HomeArt(canvas);
                if (canvas is TitleCanvasController) NativeAd(canvas);
                if (canvas is PrologueCanvasController)
                {
                    Nest(canvas, "Format1Contents", "Format1EpisodeText", "Format1ThumbanilImage", "Format1MessageText", "Format1TriangleText");
                    Nest(canvas, "Format2Contents", "Format2MessageText", "Format2TriangleText");
                }
            };
        }

        /// <summary>The boot scene: the managers and the UI controllers that live on through every scene, and the camera.</summary>
        static void BuildBoot()
        {
            var gm = new GameObject("GameManager") { tag = "GameManager" };
            foreach (Type t in new[] { typeof(GameManager), typeof(SceneLoadManager), typeof(LoadManager), typeof(DataManager),
                                       typeof(SoundManager), typeof(TimeManager), typeof(UtilityManager), typeof(ThirdPartyManager),
                                       typeof(PurchaseManager), typeof(HintManager), typeof(CameraManager) })
                gm.AddComponent(t);

            Child(gm, typeof(CommonUIController), "UIController");
            Child(gm, typeof(DialogUIController), "UIController");
            Child(gm, typeof(InfoUIController), "UIController");
            Child(gm, typeof(NotificationUIController), "UIController");
            Child(gm, typeof(StoryMessageUIController), "CanvasController");

            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.SetParent(gm.transform, false);
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraController>();

            new GameObject("BootSceneController") { tag = "SceneController" }.AddComponent<BootSceneController>();
        }

        static void Child(GameObject parent, Type controller, string tag)
        {
            var go = new GameObject(controller.Name) { tag = tag };
            go.transform.SetParent(parent.transform, false);
            go.AddComponent(controller);
        }

        /// <summary>
        /// The home screen: 20 icon buttons, each with its icon image and its name image below it; the art of the app
        /// icons and names from Resources, the clock's digits and the month names.
        /// </summary>
        static void HomeArt(Component home)
        {
            var icons = new UnityEngine.UI.Image[20];
            var names = new UnityEngine.UI.Image[20];
            var buttons = new UnityEngine.UI.Button[20];
            for (int i = 0; i < 20; i++)
            {
                var icon = new GameObject("Icon" + i);
                icon.transform.SetParent(home.transform, false);
                icons[i] = icon.AddComponent<UnityEngine.UI.Image>();
                buttons[i] = icon.AddComponent<UnityEngine.UI.Button>();
                var name = new GameObject("Name");
                name.transform.SetParent(icon.transform, false);
                names[i] = name.AddComponent<UnityEngine.UI.Image>();
            }
            Set(home, "IconImages", icons);
            Set(home, "IconTextImage", names);
            Set(home, "IconButtons", buttons);

            Sprite[] art = Resources.LoadAll<Sprite>("Textures/AppIcons/");
            Set(home, "IconSprites", art);
            Set(home, "AppNameSprites", art);
            Set(home, "NumberSprites", Enumerable.Range(0, 10).Select(i => new Sprite { name = i.ToString() }).ToArray());
            Set(home, "MonthSprites", Enumerable.Range(1, 12).Select(m => new Sprite { name = m.ToMonthString() }).ToArray());
        }

        /// <summary>
        /// The Nend native ad on the canvas: the advertiser's logo, its name and its text, each cut to its limit.
        /// </summary>
        static void NativeAd(Component canvas)
        {
            var go = new GameObject("NendNativeAd");
            go.transform.SetParent(canvas.transform, false);
            Component ad = go.AddComponent<NendNativeAdUIController>();
            Set(ad, "IsSmallImageEnable", true);
            Set(ad, "IsShortTextEnable", true);
            Set(ad, "IsLongTextEnable", true);
            Set(ad, "ShortTextLimit", 10);
            Set(ad, "LongTextLimit", 40);
        }

        /// <summary>A panel of the canvas and the parts shown on it (hidden with it).</summary>
        static void Nest(Component c, string panel, params string[] parts)
        {
            var go = new GameObject(panel);
            go.transform.SetParent(c.transform, false);
            Set(c, panel, go.transform);
            foreach (string part in parts)
            {
                var child = new GameObject(part);
                child.transform.SetParent(go.transform, false);
                Set(c, part, child.AddComponent(Field(c, part).FieldType));
            }
        }

        static System.Reflection.FieldInfo Field(Component c, string field) =>
            c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        static void Set(Component c, string field, object value) =>
            c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(c, value);
    }
}
