/*
 * Loads the game scene by the name held in ScenesConfiguration, replacing the scenes that are
 * open.
 */
using Garvotor.Seagulls.Game.Delivery;
using UnityEngine.SceneManagement;

namespace Garvotor.Seagulls.Metagame.Core.Infrastructure
{
    public static class GameSceneService
    {
        public static void Load()
        {
            SceneManager.LoadScene(ScenesConfiguration.Game.SceneName);
        }
    }
}
