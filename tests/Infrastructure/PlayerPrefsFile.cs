using System;
using System.IO;
using UnityEngine;

namespace Garvotor.Tests.Infrastructure
{
    /// <summary>
    /// Points PlayerPrefs at a fresh temporary file for one test, then puts the old file back.
    /// </summary>
    public class PlayerPrefsFile : IDisposable
    {
        private const string Variable = "UNITY_PLAYERPREFS";
        private readonly string previous = Environment.GetEnvironmentVariable(Variable);
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

        public PlayerPrefsFile()
        {
            Environment.SetEnvironmentVariable(Variable, path);
            Engine.Reset();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(Variable, previous);
            File.Delete(path);
        }
    }
}
