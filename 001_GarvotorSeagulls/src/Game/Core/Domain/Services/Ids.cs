/*
 * Hands out increasing ids starting at 1, a new one on each read of Next.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Services
{
    public class Ids
    {
        private int next = 1;

        public int Next => next++;
    }
}
