/*
 * Plays the clue features from the home screen: delayed infos, the story talk that a set of small
 * infos leads to, the clear that opens the news, the info list, the hint and share dialogs, and
 * the ad that comes on app closes. Each test starts a Game and drives it with command strings
 * through Run. It then checks Game.Event, the shown text, the info dictionaries and the URLs that
 * Application.OpenURL records in order.
 */
using System.Linq;
using NendUnityPlugin.AD;
using Solleren.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Solleren.Tests
{
    /// <summary>Infos, story talks, notifications, the info list, hints and the dialogs, over every screen.</summary>
    public class ClueTests
    {
        /// <summary>
        /// Queues an info key with the Click action and the given delay. The tests add the same key
        /// twice to check that it is only had once.
        /// </summary>
        static void Add(string key, float delay = 1f) =>
            InfoUIController.Instance.OnAddInfo(new InfoEventClass { InfoKey = key, Action = "Click", DelayTime = delay });

        [Fact]
        public void SmallInfoComesAfterItsDelayOnceWithANotificationAndStaysHad()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                AudioSource se = GameHost.Live().OfType<AudioSource>().First(a => a.name == "SEAudioSource");
                // Counts the sounds played so far, so the test can later check that a second add
                // of IS08 plays none.
                int played = se.Played.Count;

                Add("IS08", 2f);
                // Opening the info list neither changes the event from HOME nor makes the queued
                // IS08 had early.
                game.Run("CommonUIController.OnClickInfo");
                Assert.Equal(GameEvent.HOME, Game.Event);
                Assert.False(InfoUIController.InfoSmallDic["IS08"].IsHave);

                game.Run("wait 1.5");
                Assert.True(InfoUIController.InfoSmallDic["IS08"].IsHave);
                Assert.Contains("木村先輩は22日に会うのを楽しみにしていた。", game.Screen);
                Assert.Equal("push", se.Played.Last().name);

                // IS08 is already had, so adding it again must bring no notification: the sound
                // count rises by one in all, from the first arrival only.
                Add("IS08", 0f);
                game.Run("wait 2");
                Assert.Equal(played + 1, se.Played.Count);

                // The had flag must still be set after Restart, so it is kept across a restart.
                game.Restart();
                Assert.True(InfoUIController.InfoSmallDic["IS08"].IsHave);
            }
        }

        [Fact]
        public void BigInfoFollowsItsSmallInfosThroughItsStoryTalkAndTheTalkReturnsToTheApp()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Memo", "wait 2");
                Add("IS02", 0f); Add("IS03", 0f); Add("IS04", 0f);
                // Steps single frames until the story talk starts. The cap of 300 frames means a
                // talk that never comes fails the asserts below instead of looping forever.
                for (int frame = 0; frame < 300 && Game.Event != GameEvent.STORY_TALK; frame++) StandInPlayer.Step();
                game.Run("wait 0.5");

                Text talk = GameHost.Find<StoryMessageUIController>().GetComponentsInChildren<Text>().First(t => t.name == "MessageText");
                string first = StoryMessageUIController.StoryMessageDic["ST_IB01"].MessageList[0].Message;
                // Half a second in, the talk text is a proper start of the first message. Five
                // seconds later it is whole, and a tap moves to the second message.
                Assert.NotEqual(first, talk.text);
                Assert.StartsWith(talk.text, first);
                game.Run("wait 5");
                Assert.Equal(first, talk.text);
                game.Run("tap", "wait 5");
                Assert.Equal(StoryMessageUIController.StoryMessageDic["ST_IB01"].MessageList[1].Message, talk.text);

                // TalkThrough plays the rest of the talk, and the game then goes back to the memo
                // app it was in.
                game.TalkThrough();
                Assert.Equal(GameEvent.MEMO_APP, Game.Event);
                Assert.True(InfoUIController.InfoBigDic["IB01"].IsHave);
                Assert.Contains("失踪した夜、さりは港町駅で木村先輩と会っていた。", game.Screen);
            }
        }

        [Fact]
        public void GameClearInfoGoesToTheNews()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                // IS05 to IS07 are the infos that clear the episode. After their talk, the home
                // canvas is gone and the news canvas is up.
                Add("IS05", 0f); Add("IS06", 0f); Add("IS07", 0f);
                game.Run("wait 4");
                game.TalkThrough();
                game.Run("wait 5");
                Assert.Equal(GameEvent.NEWS, Game.Event);
                Assert.NotNull(GameHost.Find<NewsCanvasController>());
                Assert.Null(GameHost.Find<HomeCanvasController>());
            }
        }

        [Fact]
        public void InfoListShowsTheEpisodeAndEveryInfoNumberedAndClosesBack()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                Add("IS08", 0f);
                game.Run("wait 2", "NotificationNodeController.OnClickNotification", "wait 2");
                Assert.Equal(GameEvent.INFO, Game.Event);
                Text[] texts = GameHost.Find<InfoUIController>().GetComponentsInChildren<Text>();
                Assert.Equal(HomeSceneController.HomeData.EpisodeTitle, texts.First(t => t.name == "HeaderTitleText").text);
                // The list numbers each info with a trailing comma. Both 1 and 8 are shown, so it
                // lists more than the one info just had.
                Assert.Contains(texts, t => t.text == "8、");
                Assert.Contains(texts, t => t.text == "1、");

                game.Run("InfoUIController.OnClickInfoClose");
                Assert.Equal(GameEvent.HOME, Game.Event);
            }
        }

        [Fact]
        public void HintMovieOpensTheFirstHintNotHadAndTheLastWhenAllAreHad()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("CommonUIController.OnClickHintDialogApp");
                Assert.Equal(GameEvent.MOVIE_HINT_DIALOG, Game.Event);
                game.Run("DialogUIController.OnClickHintMovie");
                Assert.Equal(GameEvent.HINT_DIALOG, Game.Event);
                Assert.Contains("LIEEのロックはさりの誕生日", game.Screen);
                game.Run("DialogUIController.OnClickCloseDialog");
                Assert.Equal(GameEvent.HOME, Game.Event);

                // Marking IS02 to IS07 and IB02 as had leaves no hint info missing, so the movie
                // shows the closing message instead of the first hint not had.
                foreach (string key in new[] { "IS02", "IS03", "IS04", "IS05", "IS06", "IS07" })
                    InfoUIController.InfoSmallDic[key].IsHave = true;
                InfoUIController.InfoBigDic["IB02"].IsHave = true;
                game.Run("CommonUIController.OnClickHintDialogApp", "DialogUIController.OnClickHintMovie");
                Assert.Contains("手がかりはすべてそろった。", game.Screen);
            }
        }

        [Fact]
        public void DialogButtonsGoToTitleShareAndOpenTheSollerenApps()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("CommonUIController.OnClickHintDialogApp", "DialogUIController.OnClickSNS Twitter", "DialogUIController.OnClickSNS LINE");
                // Two URLs are opened in order, so the tweet is second to last. Its text is
                // percent-escaped with Uri.EscapeDataString.
                Assert.Equal("https://twitter.com/intent/tweet?text=" + System.Uri.EscapeDataString(
                    "スマホに残された手がかりから、行方不明の少女を見つけた！ #TheKillCallBye"), Application.OpenedURLs[Application.OpenedURLs.Count - 2]);
                Assert.StartsWith("https://line.me/R/msg/text/?", Application.OpenedURLs.Last());

                game.Run("DialogUIController.OnClickSollerenApps");
                Assert.Equal(GameEvent.SOLLEREN_APPS, Game.Event);
                WebViewObject web = GameHost.Find<WebViewObject>();
                Assert.True(web.GetVisibility());
                Assert.NotNull(web.Url);
                // AppCloseBtn is a private field, read by reflection to check that the close
                // button is usable while the web view is up.
                var close = (Button)typeof(CommonUIController).GetField("AppCloseBtn", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(CommonUIController.Instance);
                Assert.True(close.interactable);
                game.Run("CommonUIController.OnClickAppClose");
                Assert.Equal(GameEvent.HOME, Game.Event);
                // Closing the apps page destroys the web view object rather than only hiding it.
                Assert.Null(GameHost.Find<WebViewObject>());

                game.Run("CommonUIController.OnClickHintDialogApp", "DialogUIController.OnClickGoTitleEvent", "wait 3");
                Assert.Equal(GameEvent.TITLE, Game.Event);
                Assert.NotNull(GameHost.Find<TitleCanvasController>());
            }
        }

        [Fact]
        public void EverySixthAppCloseShowsTheFullBoardAndAppsShowTheBanner()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                NendAdBanner banner = GameHost.Find<NendAdBanner>();
                int shown = NendAdInterstitial.Instance.ShownCount;
                // Six opens and closes of the memo app: the interstitial count stays put for i
                // from 0 to 4 and rises by one at i = 5, the sixth close.
                for (int i = 0; i < 6; i++)
                {
                    game.Run("click Icon_Memo", "wait 1");
                    Assert.True(banner.IsShown);
                    game.Run("CommonUIController.OnClickAppClose", "wait 1");
                    Assert.Equal(shown + (i == 5 ? 1 : 0), NendAdInterstitial.Instance.ShownCount);
                }
                game.Run("CommonUIController.OnClickInfo");
                // The banner shows while an app is open and is hidden on the info list.
                Assert.False(banner.IsShown);
            }
        }
    }
}
