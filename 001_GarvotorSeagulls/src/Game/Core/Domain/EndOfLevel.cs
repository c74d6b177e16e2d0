/*
 * Builds the single end-of-run summary. A run is over on the second Willy death or on a rejected
 * second chance. At that point the current chunk name is joined with the latest coins, score,
 * accumulated run time and distance, then checked against the session high score.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using UniRx;
using Unit = UniRx.Unit;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public class EndOfLevel
    {
        private readonly IObservable<Unit> onWillyDie;
        private readonly Chunks chunks;
        private readonly IObservable<int> totalCoins;
        private readonly IObservable<int> score;
        private readonly IObservable<float> timeline;
        private readonly IObservable<float> distance;
        private readonly GameSession session;
        private readonly IObservable<bool> secondChance;

        public EndOfLevel(IObservable<Unit> onWillyDie, Chunks chunks, IObservable<int> totalCoins, IObservable<int> score, IObservable<float> timeline, IObservable<float> distance, GameSession session, IObservable<bool> secondChance)
        {
            this.onWillyDie = onWillyDie;
            this.chunks = chunks;
            this.totalCoins = totalCoins;
            this.score = score;
            // Kept as a running total, so RunTime in the message is elapsed time, not the last
            // delta.
            this.timeline = timeline.Scan(0f, (total, dt) => total + dt);
            this.distance = distance;
            this.session = session;
            this.secondChance = secondChance;
        }

        public IObservable<EndOfLevelMessage> OnEnded
        {
            get
            {
                // CombineLatest waits until every stream has emitted at least once, so the message
                // can trail the run-over signal. First keeps a single message even if the run ends
                // again. The argument order must match EndOfLevelMessage.Create, and the high
                // score is read from the session when the message is built.
                return OnRunOver
                    .Select(_ => chunks.CurrentChunkInPlay)
                    .CombineLatest(totalCoins, score, timeline, distance, EndOfLevelMessage.Create)
                    .Select(endOfLevel => endOfLevel.CheckHighScore(session.HighScore))
                    .First();
            }
        }

        private IObservable<Unit> WillyDieSecondTime
        {
            get
            {
                // The first death is ignored; the count reaches 2 on the second death, and each
                // later death emits as well.
                return onWillyDie
                    .Scan(0, (timesDied, _) => timesDied + 1)
                    .Where(timesDied => timesDied > 1)
                    .AsUnitObservable();
            }
        }

        private IObservable<Unit> SecondChanceRejected
        {
            get
            {
                // An acceptance (true) is ignored; only a refusal ends the run.
                return secondChance
                    .Where(accepted => !accepted)
                    .AsUnitObservable();
            }
        }

        private IObservable<Unit> OnRunOver
        {
            get
            {
                return Observable.Merge(
                    WillyDieSecondTime,
                    SecondChanceRejected);
            }
        }
    }
}
