/*
 * Reports, once per Bonzo mode session, how long it lasted, how much currency was collected and
 * why it ended. Each BonzoMode emission starts new time and coin sums and combines them into
 * messages until a different mode arrives. Only the last message is kept, stamped with the chunk
 * in play.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public class EndOfBonzoMode
    {
        private readonly IObservable<GameMode> gameModes;
        private readonly IObservable<float> timeline;
        private readonly IObservable<int> currency;
        private readonly Chunks chunks;
        private readonly float bonzoModeTime;


        public EndOfBonzoMode(IObservable<GameMode> gameModes, IObservable<float> timeline, IObservable<int> currency, Chunks chunks, float bonzoModeTime)
        {
            this.gameModes = gameModes;
            this.timeline = timeline;
            this.currency = currency;
            this.chunks = chunks;
            this.bonzoModeTime = bonzoModeTime;
        }
       
        public IObservable<EndOfModeBonzoMessage> OnBonzoModeEnded
        {
            get
            {
                // Each BonzoMode value, a repeated one too, starts its own session. The chunk name
                // is read as each message passes, so the kept name is the one in play at the last
                // tick. If no timeline tick arrives before the mode changes, LastOrDefault yields
                // a default message with null texts and zero values.
                return gameModes
                    .Where(mode => mode == GameMode.BonzoMode)
                    .SelectMany(_ =>
                        CreateMessage()
                            .UntilModeFinishes(GameMode.BonzoMode, gameModes)
                            .Select(message => EndOfModeBonzoMessage.Create(chunks.CurrentChunkInPlay, message.Currency, message.Time, message.EndCause))
                            .LastOrDefault()
                    );
            }
        }

        private IObservable<EndOfModeBonzoMessage> CreateMessage()
        {
            // Coins start at 0 so that a session with no pickups still produces messages as soon
            // as time ticks.
            return ScanTime()
                .CombineLatest(ScanCoins().StartWith(0), (time, coins) => Message(coins, time));
        }

        private IObservable<float> ScanTime()
        {
            return timeline.Scan(0F, (totalTime, deltaTime) => totalTime + deltaTime);
        }

        private IObservable<int> ScanCoins()
        {
            return currency.Scan(0, (totalCoins, deltaCoins) => totalCoins + deltaCoins);
        }
        
        private EndOfModeBonzoMessage Message(int coins, float time)
        {
            float offset = 0.5f;
            // With bonzoModeTime 10, time 9.4 gives 9.9 < 10 and reads as collision, while 9.6
            // gives 10.1 and reads as Time Ended. The chunk name stays empty here and is filled in
            // by OnBonzoModeEnded.
            var endCause = time + offset < bonzoModeTime ? "collision" : "Time Ended";
            return EndOfModeBonzoMessage.Create(string.Empty, coins, time, endCause);
        }
    }
}
