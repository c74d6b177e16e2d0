/*
 * Wraps one shared System.Random for integer draws, percentage rolls and drawing distinct winners.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Seagulls.Generic
{
    public static class MathHelper
    {
        private static readonly Random Rnd = new Random();

        /// <summary>
        /// max is exclusive: GetRandom(0, 3) returns 0, 1 or 2.
        /// </summary>
        public static int GetRandom(int min, int max)
        {
            return Rnd.Next(min, max);
        }

        private static int RollD100()
        {
            return Rnd.Next(0, 100);
        }

        public static bool RollD100Chance(int chance)
        {
            // A chance of 0 never succeeds; a chance of 100 or more always does.
            return RollD100() < chance;
        }
        
        /// <summary>
        /// Draws winners elements without replacement: each pick moves the last unused element into
        /// the picked slot and shrinks the range. E.g. from a, b, c, picking index 0 takes a and
        /// leaves c, b to choose from. Asking for more winners than there are elements throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static IEnumerable<T> Lottery<T>(this IEnumerable<T> elements, int winners)
        {
            var indexes = elements.Select((e, i) => i).ToArray();
            var outputs = elements.ToArray();
            var lastIndex = indexes.Length - 1;
            
            var elected = new List<T>();
            
            for (var i = 0; i < winners; i++)
            {                
                var pickedIndex = Rnd.Next(0, lastIndex + 1);                
                elected.Add(outputs[indexes[pickedIndex]]);
                outputs[pickedIndex] = outputs[lastIndex];
                lastIndex--;
            }

            return elected;
        }
    }
}
