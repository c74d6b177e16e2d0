/*
 * Metric event names as string constants. Being const, the values are copied into calling code at
 * compile time, so a change reaches other assemblies only after they are rebuilt. Editing a value
 * changes the event name wherever it is used, while renaming a field does not.
 */
namespace Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics
{
    public static class Event
    {
        public const string NavigationStart = "nav_start";
        public const string NavigationEnd = "nav_end";
        public const string GameplayStart = "gmp_run_start";
        public const string GameplayEnded = "gmp_run_end";
        public const string GameplayReplay = "gmp_replay";
        public const string NavigationShopScene = "nav_open_char_page";
        public const string GameplayNewHighScore = "gmp_new_max_score";
        public const string GameplayOnbordingFinished = "gmp_onboarding_finished";
        public const string GameplayGoalAchieved = "gmp_goal_achieved";
        public const string TotalRunTime = "gmp_run_time";
        public const string AdImpression = "mon_ad_impression";
        public const string PerformanceFps = "con_fps_run_end";
        public const string GameplayBonzoEnded = "gmp_bonzo_mode_end";
    }
}
