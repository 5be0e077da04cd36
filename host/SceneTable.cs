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
            Scene("Prologue_Scene", typeof(PrologueSceneController), typeof(PrologueCanvasController));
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
                if (canvas is NewsCanvasController)
                    Set(canvas, "DrowText", Part(canvas, "LastMessageText", canvas.transform).GetComponent<UnityEngine.UI.Text>());
                if (canvas is LIEEAppCanvasController || canvas is MoneyAppCanvasController) LockDotColors(canvas);
                if (canvas is MessageAppCanvasController) MessageArt(canvas);
                if (canvas is CalendarAppCanvasController) CalendarArt(canvas);
                if (canvas is TellAppCanvasController) Set(canvas, "SelectButtonColor", new Color(0.2f, 0.5f, 1f));
                if (canvas is GooleAppCanvasController)
                {
                    Nest(canvas, "HistoryContentTF", "HistoryListParent", "HistoryButtonNodeRT");
                    Nest(canvas, "ListParentRT", "SearchText", "NodeParent", "Node");
                }
                if (canvas is InstoglamAppCanvasController)
                {
                    Nest(canvas, "DetailParentRT", "DetailScrollRect", "DetailNodeParentRT", "DetailTitleText", "DetailProfileBaseNodeRT",
                         "DetailHeaderBaseNodeRT", "DetailThumbnailBaseNodeRT", "DetailFooterBaseNodeRT");
                    Transform list = Nest(canvas, "ListScrollRect", "ListNodeParentRT");
                    list.GetComponent<UnityEngine.UI.ScrollRect>().content = (RectTransform)list.GetChild(0);
                }
                if (canvas is TwillerAppCanvasController) TwillerPanels(canvas);
                if (canvas is LoveAppCanvasController)
                {
                    Nest(canvas, "DMListParentRT", "DMListScrollRect", "DMListBaseNodeRT");
                    Nest(canvas, "DMParentRT", "DMScrollRect", "DMBaseNodeRT", "DMTitleText");
                    ArtButton(canvas, "MatchTargetLikeBtn", "Love_Like");
                    ArtButton(canvas, "MatchTargetBadBtn", "Love_Bad");
                }
                if (canvas is PictureAppCanvasController)
                {
                    NativeAd(canvas, "NendAdBaseNodeTF");
                    PictureGrid(canvas);
                }
                if (canvas is PrologueCanvasController)
                {
                    Nest(canvas, "Format1Contents", "Format1EpisodeText", "Format1ThumbanilImage", "Format1MessageText", "Format1TriangleText");
                    Nest(canvas, "Format2Contents", "Format2MessageText", "Format2TriangleText");
                }
                Lines(canvas);
                SlidePanels(canvas);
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
            Component dialog = Child(gm, typeof(DialogUIController), "UIController");
            Nest(dialog, "HintContentRT", "HintMessageText");
            Nest(dialog, "DialogRT", "MovieHintContentRT", "HintContentRT", "ReviewContentRT", "DeleteDataContentRT");
            Nest(dialog, "ContentRT", "DialogRT");
            Component info = Child(gm, typeof(InfoUIController), "UIController");
            Nest(info, "ListNodeParentRT", "BaseInfoNodeTF");
            Nest(info, "ContentRT", "HeaderTitleText", "ListNodeParentRT");
            Child(gm, typeof(NotificationUIController), "UIController");
            Component story = Child(gm, typeof(StoryMessageUIController), "CanvasController");
            Transform message = Nest(story, "ContentRT", "MessageText", "TriangleText").GetChild(0);
            Set(story, "MessageTextRT", message);
            Set(story, "DrowText", message.GetComponent<UnityEngine.UI.Text>());

            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.SetParent(gm.transform, false);
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraController>();

            new GameObject("BootSceneController") { tag = "SceneController" }.AddComponent<BootSceneController>();
        }

        static Component Child(GameObject parent, Type controller, string tag)
        {
            var go = new GameObject(controller.Name) { tag = tag };
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent(controller);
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
        /// The message app: the talk's base node holds its balloon and the balloon its text at the talk's font size;
        /// the colours of own balloons, other balloons and their text.
        /// </summary>
        static void MessageArt(Component message)
        {
            var node = new GameObject("DetailBaseNode");
            node.transform.SetParent(message.transform, false);
            var balloon = new GameObject("Balloon");
            balloon.transform.SetParent(node.transform, false);
            balloon.AddComponent<UnityEngine.UI.Image>();
            var text = new GameObject("Text");
            text.transform.SetParent(balloon.transform, false);
            text.AddComponent<UnityEngine.UI.Text>().fontSize = 42;
            Set(message, "DetailBaseNodeRT", node.transform);
            Set(message, "RightDetailNodeColor", new Color(0.4f, 0.8f, 0.3f));
            Set(message, "LeftDetailNodeColor", new Color(0.9f, 0.9f, 0.9f));
            Set(message, "LeftDetailTextColor", Color.black);
        }

        /// <summary>
        /// The calendar: a canvas of the reference size (1242 wide) that the content and the body fill; the body is the
        /// scroll view and its view, its content the month list, a grid of the months side by side; the colours of the days.
        /// </summary>
        static void CalendarArt(Component calendar)
        {
            ((RectTransform)calendar.transform).sizeDelta = new Vector2(1242f, Config.SCREEN_CANVAS_SCALER_Y);
            RectTransform content = Stretched(calendar.transform, "ContentRT"), body = Stretched(content, "BodyRT");
            var list = new GameObject("MonthList");
            list.transform.SetParent(body, false);
            var scroll = body.gameObject.AddComponent<CalendarAppScrollRect>();
            scroll.content = (RectTransform)list.transform;
            scroll.viewport = body;
            Set(calendar, "ContentRT", content);
            Set(calendar, "BodyRT", body);
            Set(calendar, "CalendarAppScrollRect", scroll);
            Set(calendar, "MonthListRT", list.transform);
            Set(calendar, "MonthListGrid", list.AddComponent<UnityEngine.UI.GridLayoutGroup>());
            Set(calendar, "EventButtonColor", new Color(1f, 0.8f, 0.8f));
            Set(calendar, "SelectButtonColor", new Color(1f, 0.6f, 0.2f));
        }

        /// <summary>A child that fills its parent.</summary>
        static RectTransform Stretched(Transform parent, string name)
        {
            var rt = (RectTransform)new GameObject(name).transform;
            rt.SetParent(parent, false);
            return Stretch(rt);
        }

        static RectTransform Stretch(RectTransform rt)
        {
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            return rt;
        }

        /// <summary>
        /// Twiller's panels over the timeline: a user's page (its profile with the buttons to switch the account and
        /// to the messages), the list to choose an account or a talk, and the talk.
        /// </summary>
        static void TwillerPanels(Component twiller)
        {
            Nest(twiller, "DetailParentRT", "DetailScrollRect", "DetailProfileBaseNodeTF", "DetailBaseNodeTF", "DetailHeaderBackBtn");
            Nest(twiller, "SelectParentRT", "SelectScrollRect", "SelectBaseNodeTF", "SelectTitleText");
            Nest(twiller, "DMParentRT", "DMScrollRect", "DMBaseNodeRT", "DMTitleText");
            var profile = (Transform)Field(twiller, "DetailProfileBaseNodeTF").GetValue(twiller);
            Art(profile.GetChild(3).GetChild(0), "Twiller_Account");
            Art(profile.GetChild(3).GetChild(1), "Twiller_Message");
        }

        /// <summary>The panels that the code anchors off screen and a clip slides in, with the parts shown on them.</summary>
        static void SlidePanels(Component canvas)
        {
            if (canvas is LIEEAppCanvasController)
            {
                Panel(canvas, "ListRT", "ListScrollRect");
                Panel(canvas, "DetailParentRT", "DetailHeaderText", "DetailScrollRect");
            }
            if (canvas is MoneyAppCanvasController)
            {
                Panel(canvas, "ListParentRT", "ListScrollRect", "BankListPriceText");
                Panel(canvas, "DetailParentRT", "DetailScrollRect", "DetailTitleText", "BankPriceText");
            }
            if (canvas is MemoAppCanvasController) Panel(canvas, "DetailParentRT", "DetailTitleText", "DetailDateText", "DetailMemoText");
            if (canvas is MessageAppCanvasController) Panel(canvas, "DetailParentRT", "DetailHeaderText", "DetailScrollRect");
            if (canvas is TellAppCanvasController) Panel(canvas, "DetailParentRT", "NameText", "PhoneNumberText", "MemoText");
            if (canvas is DiaryAppCanvasController)
                Panel(canvas, "DetailParentRT", "DetailYearMonthText", "DetailDayText", "DayOfWeekHourMinuteText", "TitleText", "DescriptionText");
            if (canvas is PasswordAppCanvasController) Panel(canvas, "DetailParentRT", "DetailMemoText");
            if (canvas is DivinationAppCanvasController)
                Panel(canvas, "ResultParentRT", "ResultPercentText", "ResultDescriptionText", "ResultLuckyNumberText");
            if (canvas is TrainAppCanvasController)
            {
                Panel(canvas, "ResultParentRT", "ResultDateText", "ResultStartStationTimeText", "ResultStartStationNameText", "ResultStartLineNameText",
                     "ResultViaStationTimeText", "ResultViaStationNameText", "ResultViaLineNameText", "ResultEndStationTimeText", "ResultEndStationNameText");
                Panel(canvas, "HistoryParentRT", "HistoryScrollRect");
            }
        }

        /// <summary>A panel that fills the screen where its anchors put it, with its parts under it.</summary>
        static void Panel(Component c, string panel, params string[] parts) => ((RectTransform)Nest(c, panel, parts)).sizeDelta = Vector2.zero;

        /// <summary>The templates of the lines that the apps hand their infos to (each line's NodeUIController).</summary>
        static readonly string[] LineTemplates = { "ListBaseNodeTF", "ListBaseNodeRT", "DetailBaseNodeTF", "DetailBaseNodeRT",
                                                   "DetailProfileBaseNodeTF", "DMBaseNodeRT", "HistoryBaseNode", "Node", "HistoryButtonNodeRT",
                                                   "ListFooterBaseNodeRT", "DetailFooterBaseNodeRT" };

        /// <summary>
        /// An app whose lines show infos: a canvas of the reference size (1242 wide); each line template's NodeUIController
        /// holds the app's event; each scroll view fills its panel and its content stacks its lines (the photos lie in a grid).
        /// </summary>
        static void Lines(Component app)
        {
            string[] templates = LineTemplates.Where(f => Field(app, f) != null).ToArray();
            if (templates.Length == 0) return;
            string name = app.GetType().Name.Replace("AppCanvasController", "_APP").Replace("CanvasController", "");
            var gameEvent = (GameEvent)Enum.Parse(typeof(GameEvent), name, true);
            ((RectTransform)app.transform).sizeDelta = new Vector2(1242f, Config.SCREEN_CANVAS_SCALER_Y);
            foreach (string template in templates)
                Set(Made(app, template).gameObject.AddComponent<NodeUIController>(), "GameEvent", gameEvent);
            if (app is PictureAppCanvasController) return;
            foreach (var f in app.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                                          .Where(f => f.FieldType == typeof(UnityEngine.UI.ScrollRect)))
            {
                var scroll = Made(app, f.Name).GetComponent<UnityEngine.UI.ScrollRect>();
                BlankScene.Fill(scroll);
                Stretch((RectTransform)scroll.transform);
                scroll.content.gameObject.AddComponent<UnityEngine.UI.VerticalLayoutGroup>();
            }
        }

        /// <summary>The part of the controller in the field: the one already made, else a new one on the controller.</summary>
        static Transform Made(Component c, string field) => (Field(c, field).GetValue(c) as Component)?.transform ?? Part(c, field, c.transform);

        /// <summary>A button of the canvas that shows the named art.</summary>
        static void ArtButton(Component c, string field, string sprite)
        {
            var go = new GameObject(field);
            go.transform.SetParent(c.transform, false);
            Set(c, field, go.AddComponent<UnityEngine.UI.Button>());
            Art(go.transform, sprite);
        }

        static void Art(Transform t, string sprite) => t.gameObject.AddComponent<UnityEngine.UI.Image>().sprite = new Sprite { name = sprite };

        /// <summary>The Nend native ad in the list's ad slot: the advertiser's logo, its name and its text, each cut to its limit.</summary>
        static void NativeAd(Component canvas, string slot)
        {
            Component ad = Part(canvas, slot, canvas.transform).gameObject.AddComponent<NendNativeAdUIController>();
            Set(ad, "IsSmallImageEnable", true);
            Set(ad, "IsShortTextEnable", true);
            Set(ad, "IsLongTextEnable", true);
            Set(ad, "ShortTextLimit", 10);
            Set(ad, "LongTextLimit", 40);
        }

        /// <summary>The photo list: its content fills the canvas (1242 wide), its grid leaves a gap between the two photos of a row.</summary>
        static void PictureGrid(Component picture)
        {
            Set(picture, "ContentRT", Stretched(picture.transform, "ContentRT"));
            Part(picture, "ListNodeParentGrid", picture.transform).GetComponent<UnityEngine.UI.GridLayoutGroup>().spacing = new Vector2(30f, 30f);
        }

        /// <summary>The lock's dots: grey while empty, white once a number is in.</summary>
        static void LockDotColors(Component lockCanvas)
        {
            Set(lockCanvas, "LockColor", Color.gray);
            Set(lockCanvas, "UnLockColor", Color.white);
        }

        /// <summary>A panel of the controller and the parts shown on it (hidden with it); a part already made is moved onto it.</summary>
        static Transform Nest(Component c, string panel, params string[] parts)
        {
            Transform panelTF = Part(c, panel, c.transform);
            foreach (string part in parts) Part(c, part, panelTF);
            return panelTF;
        }

        static Transform Part(Component c, string field, Transform parent)
        {
            System.Reflection.FieldInfo f = Field(c, field);
            var made = f.GetValue(c) as Component;
            if (made == null)
            {
                var go = new GameObject(field);
                made = typeof(Transform).IsAssignableFrom(f.FieldType) ? go.transform : go.AddComponent(f.FieldType);
                f.SetValue(c, made);
            }
            made.transform.SetParent(parent, false);
            return made.transform;
        }

        static System.Reflection.FieldInfo Field(Component c, string field) =>
            c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        static void Set(Component c, string field, object value) => Field(c, field).SetValue(c, value);
    }
}
