// Stand-in for NFluent (NFluent.Check): Check.That(x) with the checks the project calls; each throws on failure.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NFluent
{
    public class FluentCheckException : Exception
    {
        public FluentCheckException(string message) : base(message) { }
    }

    public static class Check
    {
        public static FluentCheck<T> That<T>(T value) => new FluentCheck<T>(value);
    }

    public class FluentCheck<T>
    {
        public FluentCheck(T value) => Value = value;

        public T Value { get; }

        public FluentCheck<T> IsEqualTo(object expected)
        {
            if (!Equals(Value, expected))
            {
                // This message is one line, while NFluent's own failure messages are longer and
                // spread over several lines.
                throw new FluentCheckException($"The checked value is {Value}, expected {expected}.");
            }
            return this;
        }
    }

    public static class FluentCheckExtensions
    {
        public static void IsZero(this FluentCheck<int> check)
        {
            if (check.Value != 0)
            {
                throw new FluentCheckException($"The checked value is {check.Value}, expected zero.");
            }
        }

        public static void IsCloseTo(this FluentCheck<float> check, float expected, float within)
        {
            if (Math.Abs(check.Value - expected) > within)
            {
                throw new FluentCheckException($"The checked value is {check.Value}, expected {expected} within {within}.");
            }
        }

        public static void ContainsExactly<T>(this FluentCheck<List<T>> check, IEnumerable<T> expected)
        {
            var wanted = expected.ToList();
            if (!check.Value.SequenceEqual(wanted))
            {
                throw new FluentCheckException($"The checked values are [{string.Join(", ", check.Value)}], expected [{string.Join(", ", wanted)}].");
            }
        }
    }
}
