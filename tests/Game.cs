using System;
using System.IO;
using System.Linq;
using Solleren.Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solleren.Tests
{
    /// <summary>The game started as the host starts it, with its saves in a folder of the test's own.</summary>
    public sealed class Game : IDisposable
    {
        /// <summary>
        /// A new folder for each instance keeps saves from mixing between tests. Dispose deletes
        /// it.
        /// </summary>
        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "solleren-tests-" + Guid.NewGuid().ToString("N"));
        public GameHost Host;

        /// <summary>
        /// With boot false, a test can set save data before anything reads it.
        /// </summary>
        public Game(bool boot = true)
        {
            Host = new GameHost(DataPath);
            if (boot) Host.Boot();
        }

        /// <summary>The program ends and starts again: the saves stay.</summary>
        public void Restart(bool boot = true)
        {
            // The new host keeps the same DataPath, so only what was saved carries over.
            Host = new GameHost(DataPath);
            if (boot) Host.Boot();
        }

        public string Run(params string[] lines) => string.Join("\n", lines.Select(Host.Execute));

        public string Screen => string.Join("\n", Host.ScreenTexts());

        /// <summary>
        /// Game state is static, which is why test parallelization is turned off for the assembly.
        /// </summary>
        public static GameEvent Event => GameManager.CurrentGameEvent;

        /// <summary>From the title on a first run through the warnings and the prologue to the home screen.</summary>
        public void PlayToHome()
        {
            Run("TitleCanvasController.OnClickNewGame", "wait 14");
            // At most 10 pages, so a prologue that never ends cannot loop forever.
            for (int page = 0; page < 10 && Event == GameEvent.PROLOGUE; page++)
                Run("wait 8", "PrologueCanvasController.OnClickNextPrologue");
            Run("wait 5");
            TalkThrough();
            Run("wait 3");
        }

        /// <summary>Taps through the story talk on screen, each message once it is drawn.</summary>
        public void TalkThrough()
        {
            // At most 20 messages. The loop stops as soon as the event leaves STORY_TALK.
            for (int i = 0; i < 20 && Event == GameEvent.STORY_TALK; i++) Run("wait 4", "tap");
        }

        public void Dispose()
        {
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }
    }
}
