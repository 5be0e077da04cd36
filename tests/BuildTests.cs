/*
 * Checks the game's data loading and saving through its own loaders. One test parses bundled JSON
 * into the warning and home data. The other sets the episode and prologue state, restarts without
 * booting, and reads that state back from the preferences file.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Solleren.Tests
{
    /// <summary>The game's data and saves, through the game's own loaders over the stand-in engine.</summary>
    public class BuildTests
    {
        [Fact]
        public void DataFileIsReadThroughLoadManagerAndJsonHelper()
        {
            using (var game = new Game())
            {
                // Each JsonType names one data file. The warnings are a JSON array, so JsonHelper
                // reads them, while HOME is a single object that JsonUtility reads.
                string json = LoadManager.Instance.OnGetJson(JsonType.WARNING_MESSAGES);
                WarningMessageClass[] warnings = JsonHelper.getJsonArray<WarningMessageClass>(json);

                Assert.Equal(2, warnings.Length);
                Assert.Equal("この物語はフィクションです。", warnings[0].Message);

                HomeClass home = JsonUtility.FromJson<HomeClass>(LoadManager.Instance.OnGetJson(JsonType.HOME));
                Assert.Equal(17, home.AppList.Length);
                Assert.All(home.AppList, app => Assert.NotNull(app.InfoEvent.InfoKey));
            }
        }

        [Fact]
        public void EpisodeAndPrologueSurviveAFreshLoadOfThePrefsFile()
        {
            using (var game = new Game(boot: false))
            {
                DataManager.EpisodeCount = 3;
                DataManager.IsPrologueEnded = true;

                // DataManager's values must come back through the preferences file reloaded by
                // Restart, and IsFirstRun stays set because the title was never booted.
                game.Restart(boot: false);

                Assert.Equal(3, DataManager.EpisodeCount);
                Assert.True(DataManager.IsPrologueEnded);
                Assert.True(DataManager.IsFirstRun);
            }
        }
    }
}
