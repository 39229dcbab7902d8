/*
 * Runs each test on a fresh game: the constructor deletes the temp prefs file, captures console
 * output, seeds Unity's random generator with 7 and starts a CommandRunner on that path. Restart
 * quits and starts again on the same path, and Dispose restores the console and deletes the file.
 * Tests run serially because Console.SetOut swaps output for the whole process.
 */
using System;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Starts the Player's scene on a fresh saved-data file and keeps what it prints.
    public abstract class Play : IDisposable
    {
        protected readonly string prefs = Path.GetTempFileName();
        protected readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;
        protected CommandRunner game;

        protected Play()
        {
            // GetTempFileName creates an empty file, so it is deleted to let the run start without
            // that file while still owning a unique path.
            File.Delete(prefs);
            Console.SetOut(output);
            UnityEngine.Random.InitState(7);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            game = CommandRunner.Start(prefs);
        }

        protected void Run(params string[] lines)
        {
            foreach (string line in lines) game.Execute(line);
        }

        protected string Screen() => game.Screen();

        protected void Restart()
        {
            Run("quit");
            game = CommandRunner.Start(prefs);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            File.Delete(prefs);
        }
    }
}
