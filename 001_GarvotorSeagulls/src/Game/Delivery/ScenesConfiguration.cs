/*
 * A fixed set of scene values: the constructor is private, so the three static instances Start,
 * Shop and Game are the only ones, each carrying its scene name string.
 */
namespace Garvotor.Seagulls.Game.Delivery
{
    public class ScenesConfiguration
    {
        private ScenesConfiguration(string sceneName)
        {
            SceneName = sceneName;
        }

        public static readonly ScenesConfiguration Start = new ScenesConfiguration("StartGame");
        public static readonly ScenesConfiguration Shop = new ScenesConfiguration("Shop");
        public static readonly ScenesConfiguration Game = new ScenesConfiguration("Game");

        public string SceneName { get; }
    }
}
