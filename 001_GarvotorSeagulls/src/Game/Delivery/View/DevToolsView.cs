/*
 * Debug overlay that draws the current level chunk and the session's lost count as two text lines.
 * Create builds a new GameObject, adds this component and sets the session and chunks on it, so
 * the overlay only appears if Create is called.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class DevToolsView : MonoBehaviour
    {
        private GameSession session;
        private Chunks chunks;

        public static void Create(GameSession session, Chunks chunks)
        {
            var gameObject = new GameObject("DevTools");
            var devToolsView = gameObject.AddComponent<DevToolsView>();
            devToolsView.session = session;
            devToolsView.chunks = chunks;
        }
        
        private void OnGUI()
        {
            int width = Screen.width;
            int height = Screen.height;
        
            GUIStyle style = new GUIStyle();
            // Line height and font size are both 2% of the screen height with integer division,
            // for example 20 px on a 1000 px screen. The labels then sit at y = 100 and 120, in
            // the sixth and seventh line slots.
            int lineHeight = (height * 2) / 100;
            Rect currentChunkRect = new Rect(0, lineHeight * 5, width, lineHeight);
            Rect lostCountRect = new Rect(0, lineHeight * 6, width, lineHeight);

            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = height * 2 / 100;
            // Dark blue, fully opaque text.
            style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
            var currentChunk = $"Current chunk: {chunks.CurrentChunkInPlay}";
            var lostCount = $"Lost Count: {session.LostCount}";
            GUI.Label(currentChunkRect, currentChunk, style);
            GUI.Label(lostCountRect, lostCount, style);
        }
    }
}
