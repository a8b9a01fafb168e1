// Runs the game as the host does, on a PlayerPrefs file of its own, for the tests to drive with the
// host's commands and read what the screen shows.
using System;
using System.IO;
using DeepJump.Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DeepJump.Tests
{
    public sealed class GameRun : IDisposable
    {
        public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "deepjump-" + Guid.NewGuid().ToString("N") + ".txt");
        public readonly StringWriter Output = new StringWriter();
        public readonly StringWriter Errors = new StringWriter();
        Session session;

        public GameRun(int seed = 1)
        {
            Console.SetOut(TextWriter.Null);
            Console.SetError(Errors);
            Start(seed);
        }

        public void Start(int seed = 1)
        {
            session = new Session(Output);
            session.Start(PrefsFile, seed);
        }

        /// <summary>Quits (saving PlayerPrefs) and starts the game again on the same file.</summary>
        public void Restart(int seed = 1)
        {
            session.Quit();
            Start(seed);
        }

        public void Do(params string[] commands)
        {
            foreach (string command in commands) session.Execute(command);
        }

        /// <summary>A first launch with its daily reward shown and closed by itself: the menu is up.</summary>
        public static GameRun AtMenu(int seed = 1)
        {
            var run = new GameRun(seed);
            run.Do("wait 10");
            return run;
        }

        /// <summary>Lands on PART of the active floor, pressing its button first (where it has none, that press finds no contact).</summary>
        public void Land(string part, int times = 1)
        {
            for (int i = 0; i < times; i++)
                Do("touch collDown collButton", "wait 0.4", "touch collDown " + part, "wait 0.5");
        }

        /// <summary>From the menu: starts the level, lands on each of its floors and on the finish button.</summary>
        public void PassLevel()
        {
            Do("tap", "wait 0.5");
            Land("collTile", Scene.LevelFloors);
            Do("touch collDown collFinish");
        }

        public static bool Active(string name) => GameObject.Find(name) != null;

        public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

        public static bool Shown(string name) => Session.Shown(GameObject.Find(name).GetComponent<Text>());

        public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

        public void AssertNoException()
        {
            Assert.True(Engine.ExceptionCount == 0 && Engine.ErrorCount == 0, Errors.ToString());
        }

        public void Dispose()
        {
            session.Quit();
            Engine.Reset();
            File.Delete(PrefsFile);
        }
    }
}
