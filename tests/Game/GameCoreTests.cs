/*
 * Checks that a GameCore built for one run can be garbage-collected once nothing in the test
 * refers to it. Its services are fakes: the only answers they give are a timeline subject and a
 * default game configuration.
 */
using System;
using System.Runtime.CompilerServices;
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core;
using UniRx;
using UnityEngine;
using Xunit;

namespace Garvotor.Tests.Game
{
    public class GameCoreTests
    {
        /// <summary>
        /// NoInlining keeps core in this method's own stack frame, so after it returns only the
        /// WeakReference refers to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static WeakReference RunOnce()
        {
            var configuration = ScriptableObject.CreateInstance<UnityGameConfiguration>();
            var core = new GameCore(
                Fake.Of<GameServices>(("get_GetTimeline", _ => new Subject<float>())),
                Fake.Of<MetagameServices>(("get_Configuration", _ => configuration)));
            Assert.NotNull(core.DomainActions);
            return new WeakReference(core);
        }

        [Fact]
        public void AFinishedRunsCoreIsFreed()
        {
            var run = RunOnce();
            // Collect, wait for finalizers, then collect again, so that objects freed by
            // finalizers are also gone before IsAlive is checked.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            Assert.False(run.IsAlive);
        }
    }
}
