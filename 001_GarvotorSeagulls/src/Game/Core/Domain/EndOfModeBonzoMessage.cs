/*
 * Immutable summary of one Bonzo mode session, holding chunk name, currency gained, time spent and
 * end cause text, built only through Create because the constructor is private.
 */
namespace Garvotor.Seagulls.Game.Core.Domain
{
    public struct EndOfModeBonzoMessage
    {
        private EndOfModeBonzoMessage(string chunkName, int currency, float time, string endCause)
        {
            ChunkName = chunkName;
            Currency = currency;
            Time = time;
            EndCause = endCause;
        }

        public string ChunkName { get; }
        public int Currency { get; }
        public float Time { get; }
        public string EndCause { get; }

        public static EndOfModeBonzoMessage Create(string chunkName, int currency, float time, string endCause)
        {
            return new EndOfModeBonzoMessage(chunkName, currency, time, endCause);
        }
    }
}
