using System;
using System.IO;
using Server;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    // Each test: a fresh data folder, a reset engine and the console captured.
    public abstract class FreshGame : IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        protected readonly StringWriter Out = new StringWriter();
        protected readonly string DataDir = Directory.CreateTempSubdirectory("game-test").FullName;
        protected GameServer Server;

        protected FreshGame()
        {
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            Engine.Reset();
            Player.Table.Install();
            Console.SetOut(Out);
        }

        // The server stand-in on a free loopback port, every request of the game sent to it.
        protected GameServer StartServer()
        {
            Server = new GameServer().Start(0);
            Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + Server.Port);
            return Server;
        }

        // Loads a scene as the Player does and steps the given frames.
        protected void Play(string scene, int frames = 30)
        {
            SceneManager.LoadScene(scene);
            Engine.Step(frames);
        }

        // One typed Player command (click PATH, send PATH METHOD, tap, wait S, ...).
        protected void Do(string command) => Player.Program.Run(command);

        public virtual void Dispose()
        {
            Console.SetOut(_console);
            Server?.Stop();
            Environment.SetEnvironmentVariable("GAME_SERVER", null);
            Engine.Reset();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
