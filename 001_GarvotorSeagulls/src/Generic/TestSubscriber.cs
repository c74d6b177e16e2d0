/*
 * Records every value an observable pushes, in order, and offers NFluent assertions over that
 * record. Completion and errors are ignored, so the checks see only emitted values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NFluent;
using UniRx;

namespace Garvotor.Seagulls.Generic
{
    public class TestSubscriber<T> : IObserver<T>
    {
        private readonly List<T> actualValues;

        public TestSubscriber() => actualValues = new List<T>();

        public void OnCompleted()
        {
        }

        public void OnError(Exception error)
        {
        }

        public void OnNext(T value) => actualValues.Add(value);

        /// <summary>
        /// Last throws InvalidOperationException when nothing was emitted.
        /// </summary>
        public void CheckEmittedLast(T value)
        {
            Check.That(actualValues.Last()).IsEqualTo(value);
        }

        public void CheckEmittedLast(Action<T> withAssertion)
        {
            withAssertion.Invoke(actualValues.Last());
        }

        /// <summary>
        /// ContainsExactly requires the same values, in the same order and the same count.
        /// </summary>
        public void CheckEmittedValues(IEnumerable<T> compareValues) => 
            Check.That(actualValues).ContainsExactly(compareValues);

        /// <summary>
        /// The counts must match first. Then each actual value is paired with the expected value at
        /// the same index, so T and C can differ, for example floats checked against a tolerance.
        /// </summary>
        public void CheckEmittedValues<C>(IEnumerable<C> expectedValues, Action<T, C> withAssertion)
        {
            int index = 0;
            C[] expected = expectedValues.ToArray();
            Check.That(actualValues.Count).IsEqualTo(expected.Length);
            foreach (var actual in actualValues)
                withAssertion.Invoke(actual, expected[index++]);
        }

        public void CheckEmittedNone() => Check.That(actualValues.Count).IsZero();

        public void CheckEmittedValue(T expectedValue) => 
            Check.That(actualValues.Last()).IsEqualTo(expectedValue);

        public void CheckEmittedSingle(T expectedValue) => CheckEmittedValues(new[] { expectedValue });

        /// <summary>
        /// Fails unless exactly one value was recorded, then runs the assertion on that value.
        /// </summary>
        public void CheckEmittedSingle(Action<T> withAssertion)
        {
            Check.That(actualValues.Count).IsEqualTo(1);
            withAssertion(actualValues[0]);
        }

        public void CheckEmissions(Action<IEnumerable<T>> withAssetion) => withAssetion.Invoke(actualValues);
    }
}
