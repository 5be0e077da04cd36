/*
 * Plays four social apps from the home screen, each test on a fresh Game. The assertions read
 * screen text through Game.Screen and images through Shows, which matches a live Image by sprite
 * name. Some steps depend on state left by earlier ones: a setting changed in the settings app, a
 * like given before a restart, or the account chosen before opening messages. The message tests
 * type a trigger phrase and wait, since replies arrive only after a delay.
 */
using System.Linq;
using Solleren.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Solleren.Tests
{
    /// <summary>Goole, Instoglam, Twiller and Love, played from the home screen through the host's scene table.</summary>
    public class SocialAppTests
    {
        /// <summary>
        /// Skips images with no sprite before reading the sprite name, so empty image slots are
        /// never read.
        /// </summary>
        static bool Shows(string sprite) => GameHost.Live().OfType<Image>().Any(i => i.sprite != null && i.sprite.name == sprite);

        [Fact]
        public void GooleShowsTheHistoryOnlyWithItsSettingOnAndOpensAResultPageUntilThePageSaysBack()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Goole", "wait 2", "GooleAppCanvasController.OnClickSearch");
                // The search history stays hidden while its setting is off.
                Assert.DoesNotContain("港町 倉庫 持ち主", game.Screen);

                game.Run("CommonUIController.OnClickAppClose", "wait 2", "click Icon_Setting", "wait 2");
                Text goole = GameHost.Live().OfType<Text>().First(t => t.text.StartsWith("Goole："));
                // The setting's row is found by its label; the button on the label's second
                // sibling switches the history on.
                goole.transform.parent.GetChild(1).GetComponent<Button>().onClick.Invoke();
                game.Run("CommonUIController.OnClickAppClose", "wait 2", "click Icon_Goole", "wait 2", "GooleAppCanvasController.OnClickSearch");
                Assert.Contains("誕生日 プレゼント 高校生", game.Screen);

                // A result entry opens a page showing its address and summary; clicking the page
                // title opens it in the web view.
                game.Run("click 港町 倉庫 持ち主", "wait 4");
                Assert.Contains("https://minato-navi.example/souko", game.Screen);
                Assert.Contains("港町の古い倉庫群。多くは木村運送が所有している。", game.Screen);

                game.Run("click 港町倉庫街 - 港町ナビ");
                WebViewObject page = GameHost.Find<WebViewObject>();
                Assert.True(page.GetVisibility());
                Assert.Contains("<h1>港町倉庫街</h1>", page.Html);

                // Going back from the page hides the web view and marks info IS15 as owned.
                game.Run("page back", "wait 4");
                Assert.False(page.GetVisibility());
                Assert.True(InfoUIController.InfoSmallDic["IS15"].IsHave);

                game.Run("GooleAppCanvasController.OnClickBackHistory");
                // Back from the results returns to the history list.
                Assert.DoesNotContain("港町倉庫街 - 港町ナビ", game.Screen);
                Assert.Contains("誕生日 プレゼント 高校生", game.Screen);
                game.Run("CommonUIController.OnClickAppClose", "wait 2");
                Assert.Equal(GameEvent.HOME, Game.Event);
            }
        }

        [Fact]
        public void InstoglamShowsThePostsAGoodThatStaysAfterARestartAndAUsersProfile()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Instoglam", "wait 2");
                Assert.Contains("sari.kato", game.Screen);
                Assert.Contains("<b>kimura_k</b>  また連れていくよ", game.Screen);
                Assert.True(Shows("post1") && Shows("sari"));

                // Liking a post raises its count by one, from 24 to 25.
                game.Run("click いいね！24件");
                Assert.Contains("いいね！25件", game.Screen);

                game.Run("click sari.kato", "wait 4");
                Assert.Contains("加藤さり", game.Screen);
                Assert.Contains("フォロー 120\nフォロワー 135", game.Screen);

                // Liking again on the profile removes the like, so the list shows 24; the test
                // then likes once more before restarting.
                game.Run("click いいね！25件", "InstoglamAppCanvasController.OnClickMoveList");
                Assert.DoesNotContain("フォロワー 135", game.Screen);
                Assert.Contains("いいね！24件", game.Screen);
                game.Run("click いいね！24件");

                game.Restart();
                game.Run("TitleCanvasController.OnClickLoadGame", "wait 3", "click Icon_Instoglam", "wait 2");
                // After the restart and a load, the post shows 25, so the like was saved.
                Assert.Contains("いいね！25件", game.Screen);
            }
        }

        [Fact]
        public void TwillerShowsTheTimelineAProfileAnotherOwnAccountAndRepliesToADMByTriggerWord()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Twiller", "wait 2");
                Assert.Contains("今日で17歳！みんなありがとう", game.Screen);

                // Liking moves the count from 31 to 32, and it still reads 32 after the app is
                // closed and reopened.
                game.Run("click 31", "CommonUIController.OnClickAppClose", "wait 2", "click Icon_Twiller", "wait 2");
                Assert.Contains("32", game.Screen);

                game.Run("click 木村", "wait 4");
                Assert.Contains("88 フォロー中\n1.52k フォロワー", game.Screen);
                // Switching to the second own account shows its timeline in place of the main
                // account's.
                game.Run("TwillerAppCanvasController.OnClickBackList", "TwillerAppCanvasController.OnClickMypage",
                         "click Twiller_Account", "click さり（裏）", "wait 2");
                Assert.Contains("K先輩、最近ちょっとこわい", game.Screen);
                Assert.DoesNotContain("今日で17歳！みんなありがとう", game.Screen);

                game.Run("click Twiller_Account", "click さり", "wait 2", "click Twiller_Message", "click ゆい");
                Assert.Contains("パスワード忘れたらまた聞いて笑", game.Screen);

                // A short settle time keeps the reply from landing within the typing step; it
                // appears only after the following wait.
                game.Host.SettleSeconds = 0.2f;
                game.Run("type パスワードって何だっけ");
                Assert.DoesNotContain("え、さりのスマホ？", game.Screen);
                game.Run("wait 3");
                Assert.Contains("さりの合言葉はいつも『umineko』だよ", game.Screen);

                // Text with no trigger word gets the fallback reply.
                game.Run("type こんにちは", "wait 2");
                Assert.Contains("ごめん、よくわからない…", game.Screen);
            }
        }

        [Fact]
        public void LoveMatchesOnlyATargetThatFollowsBackAndItsDMRepliesToATriggerWord()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Love", "wait 2");
                Assert.Contains("ケンタ 20歳", game.Screen);

                game.Run("click Love_Like");
                // Liking the first profile shows the match notice; liking the second, which does
                // not follow back, shows the next profile and no match.
                Assert.Contains("ケンタさんと\nマッチしました！", game.Screen);
                game.Run("wait 6", "click Love_Like", "wait 2");
                Assert.Contains("リョウ 19歳", game.Screen);
                Assert.DoesNotContain("マッチしました", game.Screen);

                game.Run("LoveAppCanvasController.OnClickDMList", "click ケンタ");
                Assert.Contains("今度港町を案内するよ", game.Screen);
                // A trigger phrase typed in the matched contact's DM gets that contact's reply
                // after the wait.
                game.Run("type 倉庫のこと知ってる？", "wait 4");
                Assert.Contains("そのスマホ、どこで拾った？", game.Screen);
            }
        }
    }
}
