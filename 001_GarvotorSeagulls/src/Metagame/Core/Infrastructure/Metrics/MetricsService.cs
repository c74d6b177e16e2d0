/*
 * Turns game, navigation, ad and performance moments into named analytics events sent through one
 * EventTagger, optionally mirrored to the console by LogTagger. The constructor builds the tagger,
 * so every public method can be called right after construction. Each event carries a properties
 * dictionary with snake_case keys, and run ends and achieved goals each fan out into several
 * events.
 */
using System.Collections.Generic;
using Garvotor.Analytics;
using Garvotor.Analytics.Data;
using Garvotor.Analytics.Taggers;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Goals;
using Garvotor.Seagulls.Generic;

namespace Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics
{
    public class MetricsService
    {
        /// <summary>
        /// Assigned once by StartMetrics during construction; every public method relies on it
        /// being set.
        /// </summary>
        private EventTagger tagger;
        private readonly bool withLogTagger;

        /// <summary>
        /// withLogTagger must be assigned before StartMetrics reads it. If the two lines were
        /// swapped, the Amplitude-only tagger would always be built.
        /// </summary>
        public MetricsService(string key, bool withLogTagger)
        {
            this.withLogTagger = withLogTagger;
            StartMetrics(key);
        }

        public void StartSession(string userId)
        {
            tagger.SetUserId(userId);
            tagger.TagEvent("nav_start");
        }

        public void QuitSession()
        {
            tagger.TagEvent("nav_end");
        }

        public void GameplayStart()
        {
            tagger.TagEvent("gmp_run_start");
        }

        /// <summary>
        /// One run end produces three events in order: gmp_run_end with the full summary, then
        /// gmp_run_time, then gmp_new_max_score. The last two repeat single fields.
        /// </summary>
        public void GameplayEnd(EndOfLevelMessage message)
        {
            var properties = new Dictionary<string, object>
            {
                {"chunk_lost", message.ChunkName},
                {"gmp_score", message.Score},
                {"gmp_currency", message.TotalCurrency},
                {"run_time", message.RunTime}
            };

            var eventProperties = new Properties(properties);

            tagger.TagEvent("gmp_run_end", eventProperties);
            RunTime(message);
            GameplayNewHighScore(message);
        }

        /// <summary>
        /// Bonzo mode reports its own end event, with an end cause and no score or follow-up
        /// events.
        /// </summary>
        public void GameplayEndBonzo(EndOfModeBonzoMessage message)
        {
            var properties = new Dictionary<string, object>
            {
                {"chunk_lost", message.ChunkName},
                {"gmp_currency", message.Currency},
                {"run_time", message.Time},
                {"end_cause", message.EndCause}
            };

            var eventProperties = new Properties(properties);

            tagger.TagEvent("gmp_bonzo_mode_end", eventProperties);
        }

        public void GameplayReplay()
        {
            tagger.TagEvent("gmp_replay");
        }
        
        public void OpenShopScene()
        {
            tagger.TagEvent("nav_open_char_page");
        }

        public void GameplayOnboardingFinished()
        {
            tagger.TagEvent("gmp_onboarding_finished");
        }

        /// <summary>
        /// Distance, Currency and JumpOver goals all tag the same pair of events; any other kind
        /// matches none of these branches.
        /// </summary>
        public void GameplayGoalAchieved(GoalMessage goal)
        {
            goal.GoalKind.MatchValueDo()
                .To(GoalKind.Distance, () => GoalMetrics(goal))
                .To(GoalKind.Currency, () => GoalMetrics(goal))
                .To(GoalKind.JumpOver, () => GoalMetrics(goal))
                .Map();
        }

        /// <summary>
        /// Tags mon_ad_impression with the ad type string as its only property.
        /// </summary>
        public void AdImpression(string adType)
        {
            var properties = new Dictionary<string, object>
            {
                {"ad_type", adType}
            };
            
            var eventProperties = new Properties(properties);
            
            tagger.TagEvent("mon_ad_impression", eventProperties);
        }
        
        /// <summary>
        /// Tags con_fps_run_end with the counter's average and lowest fps as read at call time.
        /// </summary>
        public void PerformanceFps(FpsCounter fpsCounter)
        {
            var properties = new Dictionary<string, object>
            {
                {"average_fps", fpsCounter.Average},
                {"lowest_fps", fpsCounter.LowestFps}
            };
            
            var eventProperties = new Properties(properties);

            tagger.TagEvent("con_fps_run_end", eventProperties);
        }

        private void RunTime(EndOfLevelMessage endOfLevel)
        {
            var properties = new Dictionary<string, object>
            {
                {"run_time", endOfLevel.RunTime}
            };
            
            var eventProperties = new Properties(properties);

            tagger.TagEvent("gmp_run_time", eventProperties);
        }

        private void GameplayNewHighScore(EndOfLevelMessage endOfLevel)
        {
            var properties = new Dictionary<string, object>
            {
                {"new_max_score", endOfLevel.HighScore}
            };
            
            var eventProperties = new Properties(properties);

            tagger.TagEvent("gmp_new_max_score", eventProperties);
        }

        /// <summary>
        /// Uses the goal kind itself as the property key and the goal as text, so a Distance goal
        /// of 500 becomes the pair Distance = "500".
        /// </summary>
        private void GoalObjetiveMetrics(GoalMessage goal)
        {
            var properties = new Dictionary<string, object>
            {
                {goal.GoalKind.ToString(), goal.Goal.ToString()}
            };
            
            var eventProperties = new Properties(properties);
            
            tagger.TagEvent("gmp_goal_achieved", eventProperties);
        }

        /// <summary>
        /// Tags the same gmp_goal_achieved event name again, this time with a goal_type property.
        /// </summary>
        private void GoalTypeMetrics(GoalMessage goal)
        {
            var properties = new Dictionary<string, object>
            {
                {"goal_type", goal.GoalKind.ToString()}
            };
            
            var eventProperties = new Properties(properties);
            
            tagger.TagEvent("gmp_goal_achieved", eventProperties);
        }

        /// <summary>
        /// Each achieved goal therefore sends gmp_goal_achieved twice: first the objective pair,
        /// then the type.
        /// </summary>
        private void GoalMetrics(GoalMessage goalMessage)
        {
            GoalObjetiveMetrics(goalMessage);
            GoalTypeMetrics(goalMessage);
        }
        
        /// <summary>
        /// Amplitude receives every event; LogTagger is added only when asked for.
        /// </summary>
        private void StartMetrics(string key)
        {
            tagger = withLogTagger
                ? EventTagger.With(new AmplitudeTagger(key), new LogTagger())
                : EventTagger.With(new AmplitudeTagger(key));
            
            // Turns off the Amplitude SDK's own logging once the tagger is created.
            Amplitude.Instance.logging = false;
        }
    }
}
