/*
 * Shows log messages on screen through IMGUI, each expiring after its own time to live. Static Log
 * calls go to a singleton component that is created on first use. On every OnGUI pass that
 * component prunes expired entries and draws the rest as tinted boxes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garvotor.Seagulls.Generic
{
    public class RuntimeDebugConsole : MonoBehaviour
    {
        private static RuntimeDebugConsole instance;
        private List<LogMessage> logs;

        /// <summary>
        /// Creates a new host GameObject when the cached reference is null or the Unity object was
        /// destroyed. AddComponent runs Awake at once, so logs exists before Log adds to it.
        /// </summary>
        private static RuntimeDebugConsole Instance => 
            instance = instance != null && instance
            ? instance
            : new GameObject().AddComponent<RuntimeDebugConsole>();

        /// <summary>
        /// With the default time to live of float.MaxValue a message never expires; a null color
        /// falls back to white.
        /// </summary>
        public static void Log(string message, float timeToLive = float.MaxValue, Color? color = null) =>
            Instance.logs.Add(new LogMessage(message, timeToLive, Time.realtimeSinceStartup, color.HasValue ? color.Value : Color.white));

        private void Awake() => 
            logs = new List<LogMessage>();

        private void OnGUI()
        {
            Cleanup();
            
            // Scales all GUI drawing by two about the top-left origin.
            GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one * 2.0f);
            GUILayout.BeginVertical();
            foreach (var log in logs)
                log.Show();
            GUILayout.EndVertical();
        }

        private void Cleanup() => 
            logs = logs.Where(log => !log.TTLCompleted(Time.realtimeSinceStartup)).ToList();

        private struct LogMessage
        {
            private readonly string message;
            private readonly float timeToLive;
            private readonly float timestamp;
            private readonly Color color;

            public LogMessage(string message, float timeToLive, float timestamp, Color color)
            {
                this.message = message;
                this.timeToLive = timeToLive;
                this.timestamp = timestamp;
                this.color = color;
            }

            public void Show()
            {
                var style = new GUIStyle("box") {alignment = TextAnchor.MiddleLeft};

                Color previousColor = GUI.color;
                GUI.color = color;

                GUILayout.Box(message, style, GUILayout.Width(Screen.width / 2.0f));

                GUI.color = previousColor;
            }

            /// <summary>
            /// Expiry is strict: with timestamp 10 and time to live 5, the message still shows at
            /// 15 and is dropped only after that.
            /// </summary>
            public bool TTLCompleted(float currentTime) => 
                currentTime - timestamp > timeToLive;
        }
    }
}
