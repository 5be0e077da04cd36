/*
 * Plays the ends of episodes. Clearing episode one opens the news, reading the news may bring the
 * review dialog, and the next episode starts at its prologue. ClearEpisodeOne and ReadTheNews are
 * shared steps that the tests chain. The last test runs episodes two to seven through one memo
 * each, then on through the ending back to the title.
 */
using System.Linq;
using Firebase.Analytics;
using Solleren.Host;
using UnityEngine;
using Xunit;

namespace Solleren.Tests
{
    /// <summary>The end of an episode: the news, the review dialog, the next episode, and the ending.</summary>
    public class EpisodeTests
    {
        /// <summary>Episode 1 played (from the title, or on from home) up to its clear info: the news opens.</summary>
        internal static void ClearEpisodeOne(Game game)
        {
            // Works from the title or from home: PlayToHome runs only when the game is not already
            // at HOME.
            if (Game.Event != GameEvent.HOME) game.PlayToHome();
            // These three infos, added with no delay, lead to the talk that clears the episode.
            foreach (string key in new[] { "IS05", "IS06", "IS07" })
                InfoUIController.Instance.OnAddInfo(new InfoEventClass { InfoKey = key, Action = "Click" });
            game.Run("wait 4");
            game.TalkThrough();
            game.Run("wait 5");
        }

        /// <summary>The news read to its end message, then on to what follows it.</summary>
        internal static void ReadTheNews(Game game)
        {
            game.Run("NewsCanvasController.OnClickEnd", "wait 8", "NewsCanvasController.OnClickLastMessageNext");
            // The review dialog is closed only when it comes, so the same steps serve episodes
            // where it does not appear.
            if (Game.Event == GameEvent.REVIEW_DIALOG) game.Run("DialogUIController.OnClickCloseDialog");
            game.Run("wait 2");
            game.TalkThrough();
            game.Run("wait 10");
        }

        [Fact]
        public void NewsShowsTheScoopScrollsAndLeadsToTheNextEpisodeAndItsHints()
        {
            using (var game = new Game())
            {
                ClearEpisodeOne(game);
                Assert.Equal(GameEvent.NEWS, Game.Event);
                Assert.Contains("行方不明の女子高生 港町の倉庫で無事保護", game.Screen);
                Assert.Contains("港町新聞 社会部", game.Screen);
                Assert.Equal("news1", GameHost.Live().OfType<UnityEngine.UI.Image>().First(i => i.name == "NewsThumbnailImage").sprite.name);
                RectTransform content = GameHost.Find<NewsCanvasController>().NewsParentScrollRect.content;
                // A y above 0 means the news content has scrolled on from its start.
                Assert.True(content.anchoredPosition.y > 0f);

                game.Run("NewsCanvasController.OnClickEnd", "wait 8");
                Assert.Contains("だが、木村はまだ何かを隠している…", game.Screen);
                // The back button leaves the last message and takes its text off the screen again.
                game.Run("NewsCanvasController.OnClickLastMessageBack", "wait 1");
                Assert.DoesNotContain("だが、木村はまだ何かを隠している…", game.Screen);

                ReadTheNews(game);
                Assert.Equal(GameEvent.PROLOGUE, Game.Event);
                Assert.Equal(2, DataManager.EpisodeCount);
                // The analytics event list ends with the next episode's name, and IS01 is no
                // longer had for the new episode.
                Assert.Equal("Episode_2", FirebaseAnalytics.Events.Last());
                Assert.False(InfoUIController.InfoSmallDic["IS01"].IsHave);
                Assert.Contains("第2話 港町の倉庫", game.Screen);

                game.Run("wait 8", "PrologueCanvasController.OnClickNextPrologue", "wait 6", "CommonUIController.OnClickHintDialogApp", "DialogUIController.OnClickHintMovie");
                Assert.Equal(GameEvent.HINT_DIALOG, Game.Event);
                Assert.Contains("メモアプリの『木村の父の会社の帳簿』を見てみよう。", game.Screen);
            }
        }

        [Fact]
        public void ReviewDialogSavesTheReviewOpensTheStoreAndGoesOn()
        {
            using (var game = new Game())
            {
                ClearEpisodeOne(game);
                game.Run("NewsCanvasController.OnClickEnd", "wait 8", "NewsCanvasController.OnClickLastMessageNext");
                Assert.Equal(GameEvent.REVIEW_DIALOG, Game.Event);

                // Choosing review sets IsAppReviewEnded and opens the store page for the app, and
                // the game then goes on to the story talk.
                game.Run("DialogUIController.OnClickAppReview", "wait 2");
                Assert.True(DataManager.IsAppReviewEnded);
                Assert.StartsWith("https://play.google.com/store/apps/details?id=", Application.OpenedURLs.Last());
                Assert.Equal(GameEvent.STORY_TALK, Game.Event);
            }
        }

        [Fact]
        public void EpisodesTwoToSevenPlayThroughOneAppToTheEndingAndTheTitle()
        {
            using (var game = new Game(boot: false))
            {
                // Saved data is set before Boot, so the title's load starts at episode two rather
                // than the first run.
                DataManager.EpisodeCount = 2;
                DataManager.IsFirstRun = false;
                game.Host.Boot();
                game.Run("TitleCanvasController.OnClickLoadGame", "wait 14");
                for (int episode = 2; episode <= 7; episode++)
                {
                    Assert.Equal(GameEvent.PROLOGUE, Game.Event);
                    Assert.Equal(episode, DataManager.EpisodeCount);
                    game.Run("wait 8", "PrologueCanvasController.OnClickNextPrologue", "wait 6");
                    Assert.Equal(GameEvent.HOME, Game.Event);

                    // The first title in the episode's memo list is read from its data and
                    // clicked, and that leads, through the talk, to the news.
                    string memo = JsonHelper.getJsonArray<MemoAppListClass>(LoadManager.Instance.OnGetJson(JsonType.MEMO_APP_LIST))[0].Title;
                    game.Run("click Icon_Memo", "wait 2", "click " + memo, "wait 4");
                    game.TalkThrough();
                    game.Run("wait 5");
                    Assert.Equal(GameEvent.NEWS, Game.Event);
                    ReadTheNews(game);
                }

                // After episode seven's news, the ending comes in place of a prologue.
                Assert.NotNull(GameHost.Find<EndingCanvasController>());
                game.TalkThrough();
                Assert.Contains("拾ったスマホが救った命", game.Screen);
                game.Run("EndingCanvasController.OnClickSNS Twitter");
                Assert.StartsWith("https://twitter.com/intent/tweet?text=", Application.OpenedURLs.Last());

                // Ending the ending plays one more talk and then returns to the title, with the
                // ending canvas gone.
                game.Run("EndingCanvasController.OnClickEnd", "wait 2");
                game.TalkThrough();
                game.Run("wait 5");
                Assert.Equal(GameEvent.TITLE, Game.Event);
                Assert.NotNull(GameHost.Find<TitleCanvasController>());
                Assert.Null(GameHost.Find<EndingCanvasController>());
            }
        }
    }
}
