using System.Linq;
using Solleren.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Solleren.Tests
{
    /// <summary>Title, warnings, prologue and home, played through the host's scene table.</summary>
    public class StartTests
    {
        /// <summary>
        /// Counts occurrences of part by how much removing them shortens text; for
        /// "&lt;color=x&gt;A&lt;/color&gt;" and "&lt;color" it gives (18 − 12) / 6 = 1, since
        /// "&lt;/color&gt;" does not contain "&lt;color".
        /// </summary>
        static int CountOf(string text, string part) => (text.Length - text.Replace(part, "").Length) / part.Length;

        [Fact]
        public void BootSetsUpTimeAndSoundThenShowsTheTitle()
        {
            using (var game = new Game())
            {
                Assert.True(TimeManager.IsSetuped);
                Assert.True(SoundManager.IsSetuped);
                // After boot both managers report set up, the event is TITLE and the boot scene's
                // controller is gone.
                Assert.Equal(GameEvent.TITLE, Game.Event);
                Assert.NotNull(GameHost.Find<TitleCanvasController>());
                Assert.Null(GameHost.Find<BootSceneController>());
            }
        }

        [Fact]
        public void NewGameShowsEachWarningForFiveSecondsThenThePrologue()
        {
            using (var game = new Game())
            {
                // Three seconds after a new game the first warning shows; by seven seconds the
                // second warning has replaced it; by twelve the prologue runs and the first-run
                // flag is cleared.
                game.Run("TitleCanvasController.OnClickNewGame", "wait 3");
                Assert.Equal(GameEvent.WARNING, Game.Event);
                Assert.Contains("この物語はフィクションです。", game.Screen);

                game.Run("wait 4");
                Assert.Contains("登場する人物", game.Screen);
                Assert.DoesNotContain("この物語はフィクションです。", game.Screen);

                game.Run("wait 5");
                Assert.Equal(GameEvent.PROLOGUE, Game.Event);
                Assert.False(DataManager.IsFirstRun);
            }
        }

        [Fact]
        public void PrologueDrawsLetterByLetterAndEndsAtHomeWithThePrologueSaved()
        {
            using (var game = new Game())
            {
                game.Run("TitleCanvasController.OnClickNewGame", "wait 20");
                Assert.Contains("駅のベンチで", game.Screen);
                Text drow = GameHost.Find<PrologueCanvasController>().GetComponentsInChildren<Text>(true).First(t => t.name == "Format2MessageText");

                // Each of 240 steps records the message text only when it differs from the last
                // recorded value, so the list holds one entry per visible change.
                game.Run("PrologueCanvasController.OnClickNextPrologue");
                var shown = new System.Collections.Generic.List<string>();
                for (int frame = 0; frame < 240; frame++)
                {
                    StandInPlayer.Step();
                    if (shown.Count == 0 || shown[shown.Count - 1] != drow.text) shown.Add(drow.text);
                }
                Assert.True(shown.Count > 10);
                // Every snapshot has as many colour openings as closings, so a coloured name is
                // never shown with its tag half written.
                Assert.All(shown, t => Assert.Equal(CountOf(t, "<color"), CountOf(t, "</color>")));
                Assert.EndsWith("行方不明の女子高生だ。", shown[shown.Count - 1]);
                Assert.Contains("<color=#FF5555>『加藤さり』</color>", shown[shown.Count - 1]);
                Assert.DoesNotContain("駅のベンチで", game.Screen);

                game.PlayToHome();
                Assert.Equal(GameEvent.HOME, Game.Event);
                // The prologue-ended flag survives a restart, so finishing the prologue saved it.
                game.Restart();
                Assert.True(DataManager.IsPrologueEnded);
            }
        }

        [Fact]
        public void HomeShowsAnIconPerAppAndTheClockAndOpensAndClosesAnApp()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                Image[] icons = GameHost.Live().OfType<Image>().Where(i => i.name.StartsWith("Icon") && i.enabled).ToArray();
                // Exactly 17 enabled icon images carry an app sprite.
                Assert.Equal(17, icons.Count(i => i.sprite != null && i.sprite.name.StartsWith("Icon_")));

                System.DateTime now = TimeManager.Instance.ConvertLongToDateTime(TimeManager.CurrentTime);
                Image minuteOne = GameHost.Live().OfType<Image>().First(i => i.name == "MinuteOneImage");
                // The clock counts from the whole second it read, so it turns up to a second after the minute does.
                Assert.Contains(minuteOne.sprite.name, new[] { now, now.AddSeconds(-1) }.Select(t => (t.Minute % 10).ToString()));
                // The month image's sprite is named June.
                Assert.Equal("June", GameHost.Live().OfType<Image>().First(i => i.name == "MonthImage").sprite.name);

                game.Run("click Icon_Memo", "wait 2");
                Assert.Equal(GameEvent.MEMO_APP, Game.Event);
                Assert.NotNull(GameHost.Find<MemoAppCanvasController>());

                game.Run("CommonUIController.OnClickAppClose", "wait 2");
                Assert.Equal(GameEvent.HOME, Game.Event);
                Assert.Null(GameHost.Find<MemoAppCanvasController>());

                game.Run("click Icon_Memo", "wait 2");
                // Reopening the memo app shows its contents again after a close.
                Assert.Contains("銀行アプリ", game.Screen);
            }
        }

        [Fact]
        public void LoadGameGoesHomeOnlyOnceThePrologueIsDone()
        {
            using (var game = new Game())
            {
                // With the first-run flag cleared but the prologue not ended, loading still goes
                // through the warnings.
                DataManager.IsFirstRun = false;
                game.Run("TitleCanvasController.OnClickLoadGame", "wait 3");
                Assert.Equal(GameEvent.WARNING, Game.Event);

                DataManager.IsPrologueEnded = true;
                // The prologue flag set before the restart is read back from the save, and loading
                // then goes straight home.
                game.Restart();
                game.Run("TitleCanvasController.OnClickLoadGame", "wait 3");
                Assert.NotNull(GameHost.Find<HomeCanvasController>());
            }
        }

        [Fact]
        public void NewGameOverASaveAsksAndDeletingItStartsOver()
        {
            using (var game = new Game())
            {
                DataManager.IsFirstRun = false;
                DataManager.EpisodeCount = 2;
                DataManager.IsPrologueEnded = true;
                game.Run("TitleCanvasController.OnClickNewGame");
                // A new game over existing progress opens the delete-data dialog first; deleting
                // resets the episode count to 1, clears the prologue flag and starts the warnings.
                Assert.Equal(GameEvent.DELETE_DATA_DIALOG, Game.Event);

                game.Run("DialogUIController.OnClickDeleteData", "wait 3");
                Assert.Equal(GameEvent.WARNING, Game.Event);
                Assert.Equal(1, DataManager.EpisodeCount);
                Assert.False(DataManager.IsPrologueEnded);
            }
        }
    }
}
