using System;
using System.IO;
using UnityEngine;

namespace Game.Tests
{
    // Each test: a fresh data folder, a reset engine and the console captured.
    public abstract class FreshGame : IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        protected readonly StringWriter Out = new StringWriter();
        protected readonly string DataDir = Directory.CreateTempSubdirectory("game-test").FullName;

        protected FreshGame()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            Engine.Reset();
            Console.SetOut(Out);
        }

        public void Dispose()
        {
            Console.SetOut(_console);
            Directory.Delete(DataDir, true);
        }
    }
}
