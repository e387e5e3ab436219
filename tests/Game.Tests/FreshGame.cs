using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Common.Application;
using Common.Application.DB;
using Common.System.Base.Data.DB;
using Numerical;
using Scenes.Base;
using Server;
using Story;
using Story.Helper;
using Story.Scenes;
using UnityPackages.Business.CmLogic;
using UnityPackages.Business.CmNetwork;
using UnityPackages.Business.CmRewardVideo;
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
            Renew();
            Player.Table.Install();
            Console.SetOut(Out);
        }

        // The game's singletons that outlive Engine.Reset (event buses, business SDK, numbers, ads, database,
        // story, main-thread queue, scene params) start afresh, as in a new run of the game.
        protected static void Renew()
        {
            const BindingFlags Static = BindingFlags.NonPublic | BindingFlags.Static, Own = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(SingleTon<EventManager>).GetField("instance", Static).SetValue(null, new EventManager());
            typeof(SingleTon<TTRewardVideoAdManagerAlone>).GetField("instance", Static).SetValue(null, new TTRewardVideoAdManagerAlone());
            typeof(SingleTon<BusinessSDK>).GetField("instance", Static).SetValue(null, new BusinessSDK());
            typeof(NumericalManager).GetField("_Instance", Static).SetValue(null, null);
            var db = typeof(Database).GetField("_connection", Own);
            (db.GetValue(CoreDB.get()) as IDisposable)?.Dispose();
            db.SetValue(CoreDB.get(), null);
            var master = StoryMaster.Get();
            typeof(StoryMaster).GetField("_section", Own).SetValue(master, null);
            typeof(StoryMaster).GetField("_scene", Own).SetValue(master, null);
            ((IDictionary)typeof(StoryMaster).GetField("_scenes", Own).GetValue(master)).Clear();
            foreach (var list in new[] {"_observers", "_delayEvents"})
                ((IList)typeof(StoryEventManager).GetField(list, Own).GetValue(StoryEventManager.GetInstance())).Clear();
            ((IList)typeof(Loom).GetField("Queue", Static).GetValue(null)).Clear();
            StoryConfig.Destroy();
            MSceneManager.GetParams();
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
