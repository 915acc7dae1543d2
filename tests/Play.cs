using System;
using System.IO;
using System.Text;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Starts the game as the example does, on fresh settings, and keeps what it printed.
    public class Play : IDisposable
    {
        public readonly StringBuilder Output = new StringBuilder();
        readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

        public Play(string seed = "29")
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
            Environment.SetEnvironmentVariable("RANDOM_SEED", seed);
            // No server unless a test starts one: the game's requests go to a closed loopback port.
            if (Environment.GetEnvironmentVariable("WWW_BASE_URL") == null)
            {
                Environment.SetEnvironmentVariable("WWW_BASE_URL", "http://127.0.0.1:9");
            }
            EngineHost.Log = line => Output.AppendLine(line);
        }

        public Play Start()
        {
            Host.Start();
            return this;
        }

        // Runs typed commands; returns what they printed.
        public string Do(params string[] commands)
        {
            int from = Output.Length;
            foreach (string c in commands)
            {
                Host.Command(c);
            }
            return Output.ToString(from, Output.Length - from);
        }

        public T Get<T>(string name) where T : Component
        {
            GameObject go = Host.Find(name);
            Assert.True(go != null, "no active object " + name);
            return go.GetComponent<T>();
        }

        public void Dispose()
        {
            EngineHost.Log = Console.WriteLine;
            Environment.SetEnvironmentVariable("WWW_BASE_URL", null);
            File.Delete(prefs);
        }
    }
}
