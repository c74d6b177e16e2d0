/*
 * Combines the latest absolute distance, currency and goal bonus as distance + 2 × currency +
 * bonus, shared among subscribers. It emits only after each source has emitted once. For example,
 * distance -12.7, 5 coins and a bonus of 100 give 12 + 10 + 100 = 122.
 */
using System;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public class Score
    {
        public Score(IObservable<float> onDistanceUpdate, IObservable<int> onCurrencyUpdate, IObservable<int> onGoalCompletedBonusScore, int highScore)
        {
            OnUpdated = onDistanceUpdate.Select(x => (int) Math.Abs(x))
                                        .CombineLatest(onCurrencyUpdate, onGoalCompletedBonusScore, CalculateScore)
                                        .Share();
            // Fires once, on the first score above a positive high score; with a high score of 0
            // it never fires.
            OnHighScoreBeaten = OnUpdated.First(score => score > highScore && highScore > 0).AsUnitObservable();
        }
        
        public IObservable<int> OnUpdated { get; }
        public IObservable<Unit> OnHighScoreBeaten { get; }
        
        private static int CalculateScore(int distance, int currency, int goalBonus)
            => distance + (currency * 2) + goalBonus;
    }
}
