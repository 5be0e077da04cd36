/*
 * Runs five home-screen apps, each from a fresh Game that boots into its own save folder and plays
 * to the home screen before clicking the app icon. Scripted steps go through Game.Run, and most
 * assertions read live scene objects by name through the static helpers below. The presses whose
 * animation is checked straight away go through Host.Call instead. The lock tests feed digits one
 * at a time and check the dot colours, the clips that play and what the screen text holds at each
 * step, so the order of presses and waits matters.
 */
using System.Linq;
using Solleren.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Solleren.Tests
{
    /// <summary>LIEE, Money, Password, Divination and Train, opened from the home screen and played through the host's scene table.</summary>
    public class LockAppTests
    {
        /// <summary>
        /// Takes the first live Text whose object name matches; First throws when nothing by that
        /// name is live, so a missing element fails the test with an exception rather than an
        /// assertion.
        /// </summary>
        static string TextOf(string name) => GameHost.Live().OfType<Text>().First(t => t.name == name).text;

        /// <summary>
        /// Same name lookup as TextOf, but returns an Image's colour; used for the lock dots and
        /// the colour tiles.
        /// </summary>
        static Color ColorOf(string name) => GameHost.Live().OfType<Image>().First(i => i.name == name).color;

        /// <summary>
        /// True only while some live Animation is playing the clip, so callers check it before any
        /// wait lets the clip finish.
        /// </summary>
        static bool Playing(string clip) => GameHost.Live().OfType<Animation>().Any(a => a.IsPlaying(clip));

        /// <summary>
        /// Sends one OnClickLockNumber command per character, each as its own Run; for example
        /// "065" sends 0, then 6, then 5.
        /// </summary>
        static void Press(Game game, string canvas, string digits)
        {
            foreach (char d in digits) game.Run(canvas + ".OnClickLockNumber " + d);
        }

        /// <summary>
        /// A wrong four-digit code plays the failure clip and resets the dots; a code built with
        /// one deletion on the way opens the talk list.
        /// </summary>
        [Fact]
        public void LIEEShakesOffAWrongCodeOpensOnTheRightOneAndShowsATalk()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_LIEE", "wait 2");
                Assert.Equal(GameEvent.LIEE_APP, Game.Event);

                Press(game, "LIEEAppCanvasController", "123");
                // The fourth digit goes through Host.Call so the failure clip can still be caught
                // playing; dot 3 still being white shows the fourth press was drawn before the
                // reset.
                game.Host.Call("LIEEAppCanvasController.OnClickLockNumber", "4");
                Assert.True(Playing("LIEEApp@UnLockFailure"));
                Assert.Equal(Color.white, ColorOf("LockDotImages3"));
                game.Run("wait 1");
                // One second later all four dots, indices 0 to 3, are grey again, so the wrong
                // entry was cleared.
                Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(Color.gray, ColorOf("LockDotImages" + i)));

                // After 0, 6 and 5, a delete removes the third digit, so dot 2 turns grey; 1 and 9
                // then make the full code 0619.
                Press(game, "LIEEAppCanvasController", "065");
                game.Run("LIEEAppCanvasController.OnClickLockDelete");
                Assert.Equal(Color.gray, ColorOf("LockDotImages2"));
                Press(game, "LIEEAppCanvasController", "1");
                game.Host.Call("LIEEAppCanvasController.OnClickLockNumber", "9");
                Assert.True(Playing("LIEEApp@ListSlideIn"));

                // Opening a talk puts its name in DetailHeaderText and its messages on screen, and
                // going back to the list takes the messages off again.
                game.Run("wait 1", "click ゆい", "wait 2");
                Assert.Equal("ゆい", TextOf("DetailHeaderText"));
                Assert.Contains("誕生日おめでとう！\nありがとう！", game.Screen);
                game.Run("LIEEAppCanvasController.OnClickMoveList", "wait 1");
                Assert.DoesNotContain("誕生日おめでとう！", game.Screen);

                // Back before ゆい's long talk is all laid out: none of it is left in the next talk.
                game.Host.Click("ゆい");
                // Click and Call go straight to the host with no wait between them, so the talk is
                // left while it is still being laid out.
                game.Host.Call("LIEEAppCanvasController.OnClickMoveList");
                // The next talk must show its own line and not the closing line of the talk that
                // was left.
                game.Run("wait 1", "click 木村先輩", "wait 2");
                Assert.Contains("このことは誰にも言うなよ", game.Screen);
                Assert.DoesNotContain("またね", game.Screen);

                // Closing the app returns the event to HOME and destroys its controller.
                game.Run("CommonUIController.OnClickAppClose", "wait 2");
                Assert.Equal(GameEvent.HOME, Game.Event);
                Assert.Null(GameHost.Find<LIEEAppCanvasController>());
            }
        }

        [Fact]
        public void LIEEKeepsItsTalkListOffScreenTillTheRightCode()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_LIEE", "wait 2");
                Assert.DoesNotContain("木村先輩", game.Screen);
                // Click returns false when nothing on screen carries that text, so the hidden list
                // cannot be opened.
                Assert.False(game.Host.Click("木村先輩"));

                Press(game, "LIEEAppCanvasController", "0619");
                // The right code shows both contacts as adjacent screen lines, in this order.
                Assert.Contains("木村先輩\nゆい", game.Screen);
            }
        }

        [Fact]
        public void MoneyListsEachBankWithItsTotalAndABankItsDeposits()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Money", "wait 2");
                Assert.DoesNotContain("ミナト銀行", game.Screen);

                // The code 0308 opens the app; after a second the bank list shows each bank on the
                // line above its total.
                Press(game, "MoneyAppCanvasController", "0308");
                game.Run("wait 1");
                Assert.Contains("ミナト銀行\n￥ 150,000\nさくら信用金庫\n￥ 5,000", game.Screen);
                // The list's grand total is the sum of the two bank totals: 150,000 + 5,000 =
                // 155,000.
                Assert.Equal("￥ 155,000", TextOf("BankListPriceText"));

                game.Run("click ミナト銀行", "wait 2");
                // A bank's detail lists each deposit as a date line, a name line and an amount
                // line, and shows that bank's own total in BankPriceText.
                Assert.Contains("2018/04/25\nキムラ ケンタ\n￥ 50,000\n2018/05/25", game.Screen);
                Assert.Equal("ミナト銀行", TextOf("DetailTitleText"));
                Assert.Equal("￥ 150,000", TextOf("BankPriceText"));

                // Going back to the list removes the deposit rows but keeps the bank list.
                game.Run("MoneyAppCanvasController.OnClickBackList", "wait 1");
                Assert.DoesNotContain("2018/04/25", game.Screen);
                Assert.Contains("さくら信用金庫", game.Screen);

                game.Run("CommonUIController.OnClickAppClose", "wait 2");
                Assert.Equal(GameEvent.HOME, Game.Event);
            }
        }

        [Fact]
        public void PasswordOpensTheMemoByTheWordOfEpisodeOneAndByTheColorsOfEpisodeTwo()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Password", "wait 2");
                Assert.Contains("合言葉を入力してください", game.Screen);

                // An empty entry plays no failure clip; a wrong word plays it and empties the
                // input field.
                game.Host.Type("");
                Assert.False(Playing("PasswordApp@UnLockFailure"));
                game.Host.Type("umi");
                Assert.True(Playing("PasswordApp@UnLockFailure"));
                Assert.Equal("", TextOf("InputField"));
                game.Run("wait 1", "type umineko", "wait 1");
                // The right word opens the memo, adds a found-information line to the screen and
                // marks info IS07 as owned.
                Assert.Contains("【倉庫の鍵】\n2206\n\n【ミナト銀行】", TextOf("DetailMemoText"));
                Assert.Contains("パスワード帳に『倉庫の鍵：2206』とあった。", game.Screen);
                Assert.True(InfoUIController.InfoSmallDic["IS07"].IsHave);

                game.Run("CommonUIController.OnClickAppClose", "wait 2");
                EpisodeTests.ClearEpisodeOne(game);
                EpisodeTests.ReadTheNews(game);
                // Episode two starts with a prologue page; once it ends, the password app shows
                // the colour lock instead of the word field.
                game.Run("wait 8", "PrologueCanvasController.OnClickNextPrologue", "wait 6", "click Icon_Password", "wait 2");
                Assert.Contains("4つの色をそろえてください", game.Screen);

                foreach (int button in new[] { 3, 3, 3, 3, 3, 3, 0, 0, 1, 1, 1 })
                    game.Run("PasswordAppCanvasController.OnClickColorBtn " + button);
                // The memo is still empty after these eleven presses; only the single press of
                // button 2 that follows opens it, with the tiles reading red, blue, white, black.
                Assert.Equal("", TextOf("DetailMemoText"));
                game.Run("PasswordAppCanvasController.OnClickColorBtn 2", "wait 1");
                Assert.Equal(new[] { Color.red, Color.blue, Color.white, Color.black },
                             Enumerable.Range(0, 4).Select(i => ColorOf("ColorLockImages" + i)));
                Assert.Contains("【LIEE】\n0619", TextOf("DetailMemoText"));
            }
        }

        [Fact]
        public void DivinationSumsFourAnswersToTheFirstCoveringResultAndBackStartsOver()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Divination", "wait 2");
                Assert.Contains("1、休みの日はなにをする？\n家でのんびり\n友だちと遊ぶ\n海へ行く\n勉強する", game.Screen);

                // One set of four answers gives 75％ and lucky number 19; after going back to
                // question one, a different set gives 25％ with a different description.
                game.Run("click 家でのんびり", "click 夏", "click メッセージ", "click おもしろさ", "wait 1");
                Assert.Equal("75％", TextOf("ResultPercentText"));
                Assert.Equal("新しい出会いがありそう。でも慎重に。", TextOf("ResultDescriptionText"));
                Assert.Equal("19", TextOf("ResultLuckyNumberText"));

                game.Run("DivinationAppCanvasController.OnClickBackQuestion", "wait 1");
                Assert.Contains("1、休みの日はなにをする？", game.Screen);
                game.Run("click 勉強する", "click 冬", "click 電話", "click お金", "wait 1");
                Assert.Equal("25％", TextOf("ResultPercentText"));
                Assert.Equal("今は恋より友情の時期。", TextOf("ResultDescriptionText"));

                game.Run("CommonUIController.OnClickAppClose", "wait 2");
                Assert.Equal(GameEvent.HOME, Game.Event);
            }
        }

        [Fact]
        public void TrainSearchShowsTheRouteAndHistoryThePastRoutes()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Train", "wait 2");
                // The search form starts with fixed from and to stations.
                Assert.Equal("桜ヶ丘", TextOf("SearchFromStaName"));
                Assert.Equal("港町", TextOf("SearchToStaName"));

                // The search goes through Host.Call so the result slide-in can be seen playing
                // before the wait.
                game.Host.Call("TrainAppCanvasController.OnClickSearch");
                Assert.True(Playing("TrainApp@ResultSlideIn"));
                game.Run("wait 1");
                // The result lists the date, then each leg as a departure time, station and line,
                // ending with the arrival time and station; a found-information line appears with
                // it.
                Assert.Contains("2018/06/22\n18:12\n桜ヶ丘\nみなと線 快速\n18:35\n中央\n臨海線\n18:52\n港町", game.Screen);
                Assert.Contains("さりは22日の18時すぎ、電車で港町駅へ向かった。", game.Screen);

                game.Run("TrainAppCanvasController.OnClickBackSearchFromResult", "TrainAppCanvasController.OnClickHistory");
                // History lists two past routes, each followed by its date.
                Assert.Contains("桜ヶ丘 → 港町\n2018/06/22\n桜ヶ丘 → 中央\n2018/06/16", game.Screen);
                game.Run("TrainAppCanvasController.OnClickBackSearchFromHistory");
                Assert.DoesNotContain("桜ヶ丘 → 中央", game.Screen);
                game.Run("TrainAppCanvasController.OnClickHistory");
                // Reopening history must not add rows again: the second route's label is on screen
                // exactly once.
                Assert.Single(game.Host.ScreenTexts(), t => t == "桜ヶ丘 → 中央");

                game.Run("CommonUIController.OnClickAppClose", "wait 2");
                Assert.Equal(GameEvent.HOME, Game.Event);
            }
        }
    }
}
