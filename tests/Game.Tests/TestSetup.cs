using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one global frame loop: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Base of tests that run the game: a clean engine and a fresh data folder for each test.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataFolder;

        protected GameTest()
        {
            Engine.Reset();
            DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataFolder);
            Application.persistentDataPathOverride = DataFolder;
        }

        /// <summary>Runs frames until the condition holds; the server answers on other threads, so this waits in real time.</summary>
        protected static void TickUntil(Func<bool> done)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                Engine.Tick();
                System.Threading.Thread.Sleep(1);
            }
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            try
            {
                Directory.Delete(DataFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
