using System.Linq;
using NendUnityPlugin.AD.Native;
using Solleren.Host;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Solleren.Tests
{
    /// <summary>Store, ads, analytics, sound and saves, played through the host's scene table.</summary>
    public class ServiceTests
    {
        [Fact]
        public void StoreFillsPricesFromTheStoreAndAnswersUnpaidUnlessATestPays()
        {
            // The product must be in the catalog before the Game is built, since its title and
            // formatted price are already in PurchaseDic right after construction.
            StandInStore.Catalog["hint_ticket"] = ("ヒントチケット", 100m);
            try
            {
                using (var game = new Game())
                {
                    Assert.Equal("￥100", PurchaseManager.PurchaseDic["hint_ticket"].PriceString);
                    Assert.Equal("ヒントチケット", PurchaseManager.PurchaseDic["hint_ticket"].Title);

                    // The activity indicator is turned on first, so the next assertion shows that
                    // a failed buy turns it off.
                    Handheld.StartActivityIndicator();
                    Assert.Contains("Purchase Buy Failed", game.Run("PurchaseManager.OnBuy hint_ticket"));
                    Assert.False(Handheld.IsActivityIndicatorShown);

                    // An id that is not in the catalog logs a FAIL rather than a purchase failure.
                    Assert.Contains("BuyProductID: FAIL", game.Run("PurchaseManager.OnBuy no_such_item"));

                    Assert.Equal(PurchaseProcessingResult.Complete, StandInStore.Current.Pay("hint_ticket"));
                    Assert.Contains("Purchase Buy Success", game.Run("wait 1"));
                }
            }
            finally
            {
                StandInStore.Catalog.Clear();
            }
        }

        [Fact]
        public void NativeAdLogsWhenThereIsNoneAndShowsAGivenOneCutToItsLimits()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                game.Run("click Icon_Picture", "wait 2");
                // With no ad set, loading logs error code 204 and no [PR] line is drawn.
                Assert.Contains("Failed to load ad. code = 204", string.Join("\n", StandInPlayer.Log));
                Assert.DoesNotContain("[PR]", game.Screen);

                game.Run("CommonUIController.OnClickAppClose", "wait 2");
                NativeAdClientFactory.NextAd = new StandInNativeAd
                {
                    PromotionName = "港町探偵事務所の公式アプリ",
                    ShortText = "失くしたスマホ、探します。",
                    LongText = "失くしたスマホ、探します。港町駅から徒歩三分。ご相談は無料、秘密は必ず守ります。まずはお気軽にどうぞ。",
                };
                game.Run("click Icon_Picture", "wait 2");
                string[] lines = game.Screen.Split('\n');
                // The 13-character promotion name shows its first 10 characters followed by [PR],
                // and the 51-character long text shows only its first 40.
                Assert.Contains("港町探偵事務所の公式[PR]", lines);
                Assert.Contains("失くしたスマホ、探します。港町駅から徒歩三分。ご相談は無料、秘密は必ず守ります。", lines);
            }
        }

        [Fact]
        public void ProgressSurvivesARestartAndDeletingTheDataStartsOver()
        {
            using (var game = new Game())
            {
                game.PlayToHome();
                // Airplane mode is switched in settings before opening the timeline, so the
                // restart below can show that the setting was saved.
                game.Run("click Icon_Setting", "wait 2", "click OFF", "CommonUIController.OnClickAppClose", "wait 2", "click Icon_Twiller", "wait 2");
                // A like is written only when the program quits.
                LikeButton("31").onClick.Invoke();

                // Restart reuses the save folder: the prologue and first-run flags and owned info
                // IS01 are read back from it.
                game.Restart();
                Assert.True(DataManager.IsPrologueEnded);
                Assert.False(DataManager.IsFirstRun);
                Assert.True(new InfoSmallClass { Key = "IS01" }.IsHave);
                game.Run("TitleCanvasController.OnClickLoadGame", "wait 3", "click Icon_Twiller", "wait 2");
                // The like given before the restart persists, so the count that was 31 now reads
                // 32.
                Assert.NotNull(LikeButton("32"));
                game.Run("CommonUIController.OnClickAppClose", "wait 2", "click Icon_Setting", "wait 2");
                Assert.Contains("設定：機内モード\nON", game.Screen);

                game.Restart();
                // New game over an existing save, followed by deleting the data, clears the owned
                // info and the saved like flag.
                game.Run("TitleCanvasController.OnClickNewGame", "DialogUIController.OnClickDeleteData", "wait 3");
                Assert.False(new InfoSmallClass { Key = "IS01" }.IsHave);
                Assert.False(Solleren.PlayerPrefs.GetBool("tweet_1IsClicked", false));
            }
        }

        /// <summary>The like button of a tweet: the innermost button showing the like count.</summary>
        static Button LikeButton(string count) =>
            GameHost.Live().OfType<Button>().LastOrDefault(b => b.GetComponentsInChildren<Text>().Any(t => t.text == count));
    }
}
