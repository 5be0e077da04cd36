/*
 * Opens each common app from home with the player's own commands (clicks, drags and waits), then
 * reads what is shown. It checks texts in screen order through ScreenTexts, the colours and scales
 * of message lines, the calendar grid, photo sprites and the webcam texture. Infos that an app
 * hands out are checked through InfoSmallDic, and the settings test restarts the game to see a
 * value kept. AtHome gives each test a game already at home, which the using block disposes.
 */
using System.Collections.Generic;
using System.Linq;
using Solleren.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Solleren.Tests
{
    /// <summary>Message, Memo, Tell, Picture, Diary, Calendar, Setting and Camera, opened from home as a player would.</summary>
    public class CommonAppTests
    {
        static Game AtHome()
        {
            var game = new Game();
            game.PlayToHome();
            return game;
        }

        /// <summary>
        /// Finds a live Text by its exact string. First throws when nothing matches, which fails
        /// the test.
        /// </summary>
        static Text Shown(string text) => GameHost.Live().OfType<Text>().First(t => t.text == text);

        static bool Have(string infoKey) => InfoUIController.InfoSmallDic[infoKey].IsHave;

        /// <summary>The text shown right after the given one (a setting's ON/OFF after its title).</summary>
        static string Next(Game game, string text)
        {
            List<string> texts = game.Host.ScreenTexts().ToList();
            // Relies on screen order: the value of a setting row comes right after its title.
            return texts[texts.IndexOf(text) + 1];
        }

        [Fact]
        public void MessageShowsATalkOwnAndOtherApartWithLongLinesBrokenAndBackClearsIt()
        {
            using (var game = AtHome())
            {
                game.Run("click Icon_Message", "click ゆい");
                Assert.Contains("明日の数学の宿題やった？", game.Screen);
                // The two speakers' lines differ in text colour, white against black. They also
                // differ in the x scale of the bubble two parents up, -1 against 1, which mirrors
                // one side.
                Assert.Equal(Color.white, Shown("まだー。あとで見せて").color);
                Assert.Equal(-1f, Shown("まだー。あとで見せて").transform.parent.parent.localScale.x);
                Assert.Equal(Color.black, Shown("明日の数学の宿題やった？").color);
                Assert.Equal(1f, Shown("明日の数学の宿題やった？").transform.parent.parent.localScale.x);
                // A long line is broken into three with line feeds, and the third line ends the
                // message.
                string[] lines = game.Host.ScreenTexts().First(t => t.StartsWith("いいよ！")).Split('\n');
                Assert.Equal(3, lines.Length);
                Assert.EndsWith("気になってるんだから", lines[2]);

                game.Run("MessageAppCanvasController.OnClickMoveList", "CommonUIController.OnClickAppClose");
                Assert.DoesNotContain("明日の数学の宿題やった？", game.Screen);
                Assert.Equal(GameEvent.HOME, Game.Event);
            }
        }

        [Fact]
        public void MessageTalkLinesInfoComesOnlyOnceADragBringsTheLineUp()
        {
            using (var game = AtHome())
            {
                game.Run("click Icon_Message", "click ゆい", "wait 3");
                Assert.False(Have("IS16"));

                // Three seconds without scrolling leave IS16 not had. Only the drag of 0, 300 adds
                // it, so the line has to be brought into view.
                game.Run("drag 0 300", "wait 3");
                Assert.True(Have("IS16"));
            }
        }

        [Fact]
        public void MemoListsTitlesAndDatesAndShowsAMemo()
        {
            using (var game = AtHome())
            {
                game.Run("click Icon_Memo");
                // Each memo row shows its title and date joined by a line feed in screen order.
                Assert.Contains("パスワード帳アプリ\n2018/05/15", game.Screen);

                game.Run("click 22日");
                Assert.Contains("22日\n2018/06/20\n19:00 港町駅\n大事な話があるらしい", game.Screen);
            }
        }

        [Fact]
        public void TellShowsSentAndReceivedCallsAndAMissedCallAddsItsInfo()
        {
            using (var game = AtHome())
            {
                game.Run("click Icon_Tell");
                Assert.Contains("ママ\n2018/06/22 17:50\n木村先輩\n2018/06/21 21:05", game.Screen);

                // OnClickTag false switches the call history to the other tab, so the 21:05 call
                // that was listed there is no longer shown.
                game.Run("TellAppCanvasController.OnClickTag false");
                Assert.Contains("木村先輩\n2018/06/22 19:10\n木村先輩\n2018/06/20 23:40\nママ\n2018/06/23 08:00", game.Screen);
                Assert.DoesNotContain("2018/06/21 21:05", game.Screen);

                // Clicking the time string opens that call's detail, and this missed call adds
                // IS12.
                game.Run("click 2018/06/22 19:10");
                Assert.Contains("木村先輩\n080-3333-4444\n不在着信", game.Screen);
                Assert.True(Have("IS12"));
            }
        }

        [Fact]
        public void PictureOpensAPhotoLargeAndATapWhileItsInfoIsAddedDoesNothing()
        {
            using (var game = AtHome())
            {
                game.Run("click Icon_Picture");
                var grid = GameHost.Find<GridLayoutGroup>();
                // Two cells across fill a width of 1242: twice the cell width, plus one spacing,
                // plus left and right padding, compared to three decimal places.
                Assert.Equal(1242f, 2 * grid.cellSize.x + grid.spacing.x + grid.padding.horizontal, 3);
                // Buttons without a sprite are skipped, and the four photos repeat the two sprite
                // names in order.
                Assert.Equal(new[] { "sari_photo1", "sari_photo2", "sari_photo1", "sari_photo2" },
                    GameHost.Find<PictureAppCanvasController>().GetComponentsInChildren<Button>().Select(b => b.GetComponent<Image>().sprite)
                        .Where(s => s != null).Select(s => s.name).ToArray());

                // Once sari_photo2 is open, the click on sari_photo1 that follows does nothing, so
                // only sari_photo2's date is on screen.
                game.Run("click sari_photo2", "click sari_photo1");
                Assert.Contains("2018/06/21", game.Screen);
                Assert.DoesNotContain("2018/06/19", game.Screen);

                // After the wait, going back to the list and clicking again opens sari_photo1,
                // with its date and its sprite in the detail image.
                game.Run("wait 2", "PictureAppCanvasController.OnClickBackList", "click sari_photo1");
                Assert.True(Have("IS11"));
                Assert.Contains("2018/06/19", game.Screen);
                Assert.Equal("sari_photo1", GameHost.Live().OfType<Image>().First(i => i.name == "DetailThumbanil").sprite.name);
            }
        }

        [Fact]
        public void DiaryListsEntriesWithTheirWeekdayAndOpensOne()
        {
            using (var game = AtHome())
            {
                game.Run("click Icon_Diary");
                // A row joins the day, the short weekday, the time, the title and the year/month.
                // The opened entry spells the weekday out in full.
                Assert.Contains("8\nThu.\n20:10\nママの誕生日\n2018/03", game.Screen);

                game.Run("click こわい");
                Assert.Contains("2018/06\n20\nWednesday \nこわい\n木村先輩から何度も電話。", game.Screen);
                Assert.True(Have("IS14"));
            }
        }

        [Fact]
        public void CalendarShowsHomesMonthMarksEventDaysAndPagesTheMonths()
        {
            using (var game = AtHome())
            {
                game.Run("click Icon_Calendar");
                Assert.Contains("2018年06", game.Screen);
                // Child 2 of the scroll content is the June page. Each cell holds a background
                // Image whose child holds the day Text.
                Transform june = GameHost.Find<CalendarAppScrollRect>().content.GetChild(2);
                string Day(int cell) => june.GetChild(cell).GetChild(0).GetChild(0).GetComponent<Text>().text;
                Color Back(int cell) => june.GetChild(cell).GetChild(0).GetComponent<Image>().color;
                // June 2018 starts on a Friday, so with weeks of seven cells from Sunday, cell 5
                // is the 1st and cell 34 is the 30th, while cells 4 and 35 are blank.
                Assert.Equal(new[] { "", "1", "30", "" }, new[] { Day(4), Day(5), Day(34), Day(35) });
                // Cell 26 is the 22nd (26 - 5 + 1), an event day with a coloured back. Cell 25,
                // the 21st, stays white.
                Assert.NotEqual(Color.white, Back(26));
                Assert.Equal(Color.white, Back(25));

                game.Run("click 22");
                Assert.Contains("K先輩 19:00 港町駅", game.Screen);
                Assert.Equal("event", GameHost.Live().OfType<Image>().First(i => i.name == "EventIconImage").sprite.name);
                Assert.True(Have("IS03"));

                // A drag of -750, one screen width, pages forward to July, which has a 31st. Two
                // drags of 750 then go back past June to May.
                game.Run("drag -750 0");
                Assert.Contains("2018年07", game.Screen);
                Assert.Contains("31", game.Screen);
                game.Run("drag 750 0", "drag 750 0");
                Assert.Contains("2018年05", game.Screen);
            }
        }

        [Fact]
        public void SettingTogglesAnAppsSettingAndKeepsItAfterARestart()
        {
            using (var game = AtHome())
            {
                game.Run("click Icon_Setting");
                Assert.Equal("OFF", Next(game, "設定：機内モード"));
                Assert.Equal("ON", Next(game, "カメラ：シャッター音を鳴らす"));

                // Clicking the first OFF shown turns airplane mode on. The asserts after Restart
                // and the title's load show the change is saved.
                game.Run("click OFF");
                Assert.Equal("ON", Next(game, "設定：機内モード"));

                game.Restart();
                game.Run("TitleCanvasController.OnClickLoadGame", "wait 3", "click Icon_Setting");
                Assert.Equal("ON", Next(game, "設定：機内モード"));
            }
        }

        [Fact]
        public void CameraOpensOnTheFrontCameraTurnsToTheBackOneAndStopsWhenClosed()
        {
            using (var game = AtHome())
            {
                game.Run("click Icon_Camera");
                // Reads whichever texture the RawImage holds at the time of each call.
                WebCamTexture Feed() => (WebCamTexture)GameHost.Find<RawImage>().texture;
                Assert.Equal("Front Camera", Feed().deviceName);
                Assert.True(Feed().isPlaying);

                game.Run("CameraAppCanvasController.OnClickCameraTurn");
                WebCamTexture back = Feed();
                Assert.Equal("Back Camera", back.deviceName);
                Assert.True(back.isPlaying);

                game.Run("CommonUIController.OnClickAppClose", "wait 2");
                Assert.Equal(GameEvent.HOME, Game.Event);
                // Closing the app stops the back camera's texture.
                Assert.False(back.isPlaying);

                // A phone that lists its back camera first.
                WebCamDevice[] devices = WebCamTexture.devices;
                // WebCamTexture.devices is static and shared by all tests, so the finally block
                // puts the original list back even when the assert fails.
                WebCamTexture.devices = devices.Reverse().ToArray();
                try
                {
                    game.Run("click Icon_Camera", "CameraAppCanvasController.OnClickCameraTurn");
                    // With the back camera listed first, opening and then turning once still ends
                    // on the device named Front Camera.
                    Assert.Equal("Front Camera", Feed().deviceName);
                }
                finally
                {
                    WebCamTexture.devices = devices;
                }
            }
        }
    }
}
