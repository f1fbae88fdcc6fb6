using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts and the stand-in keep session state in statics, as Unity does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts as a new launch would: PlayerPrefs in a scratch file, the static settings
    /// at their first values. It plays typed commands into the start's own scenes, and fails on
    /// any error that the scripts log.
    /// </summary>
    public abstract class Play : IDisposable
    {
        protected readonly List<string> logs = new List<string>();
        readonly List<string> errors = new List<string>();
        readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

        protected Play()
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
            settings.levelCounter = 1;
            settings.replyCounter = 3;
            settings.highScoreVariable = 0;
            Time.timeScale = 1;
            Application.logMessageReceived += Log;
            Scenes.Register();
        }

        void Log(string message, string stackTrace, LogType type)
        {
            (type == LogType.Error ? errors : logs).Add(message);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            File.Delete(prefs);
            Assert.Empty(errors);
        }

        protected static void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Assert.True(Scenes.Command(command), command);
            }
        }

        protected static T Script<T>()
        {
            return Camera.main.GetComponent<T>();
        }

        protected static T Field<T>(object script, string name)
        {
            return (T)script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script);
        }

        protected static string Text(string name)
        {
            return GameObject.Find(name).GetComponent<Text>().text;
        }

        protected static bool Shown(string name)
        {
            return GameObject.Find(name) != null;
        }

        /// <summary>How many copies of a prefab are in the scene.</summary>
        protected static int Count(string prefab)
        {
            return Host.objects.Count(g => g.name == prefab + "(Clone)");
        }

        /// <summary>The first edges of box (x, y) in checkForBox's order, each recorded as a move of side.</summary>
        protected static void Edges(PlayWithBot bot, Players side, int x, int y, int count)
        {
            int[][] edges = { new[] { x, y, x, y + 1 }, new[] { x + 1, y, x + 1, y + 1 }, new[] { x, y, x + 1, y }, new[] { x, y + 1, x + 1, y + 1 } };
            foreach (int[] e in edges.Take(count))
            {
                bot.player = side;
                bot.makeLine(e[0], e[1], e[2], e[3]);
            }
        }

        /// <summary>The four drags that draw box (x, y), in checkForBox's order.</summary>
        protected static string[] Around(int x, int y)
        {
            return new[] { x + "-" + y + " " + x + "-" + (y + 1), (x + 1) + "-" + y + " " + (x + 1) + "-" + (y + 1),
                x + "-" + y + " " + (x + 1) + "-" + y, x + "-" + (y + 1) + " " + (x + 1) + "-" + (y + 1) }.Select(d => "drag " + d).ToArray();
        }

        /// <summary>A bot match with no power-up on the board, unless a test puts one there.</summary>
        protected static PlayWithBot BotMatch()
        {
            Do("load bot");
            PowerUpHandler.powerUps.Clear();
            return Script<PlayWithBot>();
        }
    }
}
