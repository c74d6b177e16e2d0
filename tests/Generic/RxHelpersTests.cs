/*
 * Checks the Rx helpers: the resettable threshold stream, TestSubscriber's checks, the Maybe
 * operators and FpsCounter, each driven by pushing values into subjects by hand.
 */
using System;
using System.Linq;
using Functional.Maybe;
using Garvotor.Seagulls.Generic;
using UniRx;
using Xunit;

namespace Garvotor.Tests.Generic
{
    public class RxHelpersTests
    {
        [Fact]
        public void EmitOnThresholdEmitsWhenTheSumPassesAndTheResetterRestartsIt()
        {
            var deltas = new Subject<float>();
            var reset = new Subject<Unit>();
            var passed = new TestSubscriber<Unit>();
            deltas.ReseteableEmitOnThreshold(1f, reset).Subscribe(passed);

            deltas.OnNext(0.6f);
            reset.OnNext(Unit.Default);
            // The reset starts the sum over: 0.0001 + 0.6 = 0.6001 stays under 1, and the next 0.6
            // reaches 1.2001 and emits once; without the reset the sum would already have passed 1
            // here.
            deltas.OnNext(0.0001f);
            deltas.OnNext(0.6f);
            passed.CheckEmittedNone();
            deltas.OnNext(0.6f);

            passed.CheckEmittedSingle(Unit.Default);
        }

        [Fact]
        public void CheckEmittedValueFailsOnAnotherLastValue()
        {
            var values = new TestSubscriber<int>();
            values.OnNext(1);

            // The check compares against the last value received.
            values.CheckEmittedValue(1);
            Assert.ThrowsAny<Exception>(() => values.CheckEmittedValue(2));
        }

        [Fact]
        public void MaybeStreamsDropNothingOrFailOnIt()
        {
            var values = new Subject<int>();
            var mapped = new TestSubscriber<int>();
            var fallback = new TestSubscriber<int>();
            var recovered = new TestSubscriber<int>();
            Exception error = null;
            // Nothing for 1 is dropped, and 2 maps to 20.
            values.SelectMaybe(x => x == 1 ? Maybe<int>.Nothing : (x * 10).ToMaybe()).Subscribe(mapped);

            values.OnNext(1);
            values.OnNext(2);
            Maybe<int>.Nothing.ToFailingObservable().Subscribe(_ => { }, e => error = e);
            Maybe<int>.Nothing.OrWaitFor(Observable.Return(7)).Subscribe(fallback);
            // OrMaybe replaces the thrown error with the value from the function.
            Observable.Throw<int>(new Exception()).OrMaybe(() => 3.ToMaybe()).Subscribe(recovered);

            mapped.CheckEmittedSingle(20);
            Assert.Equal("Nothing", error.Message);
            fallback.CheckEmittedSingle(7);
            recovered.CheckEmittedSingle(3);
        }

        [Fact]
        public void FpsCounterSamplesTheFirstFrameThenAfterFiveSeconds()
        {
            var frames = new Subject<float>();
            var counter = new FpsCounter(frames);

            // 0.03125 s is 32 fps; ten frames of 0.5 s add up to five seconds and give one more
            // sample of 2 fps, so the average is (32 + 2) / 2 = 17.
            frames.OnNext(0.03125f);
            foreach (var _ in Enumerable.Range(0, 10))
                frames.OnNext(0.5f);

            Assert.Equal(new[] { 32, 2 }, counter.RegisteredFps);
            Assert.Equal(17, counter.Average);
            Assert.Equal(2, counter.LowestFps);
        }
    }
}
