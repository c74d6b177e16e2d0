/*
 * Checks Unity-facing helpers: the GameObject pool, the on-screen debug console, the camera size
 * behaviour and the error box. Each test begins with Engine.Reset and advances with Engine.Frame
 * where a behaviour needs an update to act.
 */
using Garvotor.Seagulls.Generic;
using UniRx;
using UnityEngine;
using Xunit;

namespace Garvotor.Tests.Generic
{
    public class UnityHelpersTests
    {
        [Fact]
        public void AUnityPoolActivatesOnSpawnAndDeactivatesOnDespawn()
        {
            Engine.Reset();
            var prefab = new GameObject("coin");
            prefab.AddComponent<BoxCollider>();
            var pool = new UnityPool(prefab, 1);

            var coin = pool.Spawn<BoxCollider>().gameObject;
            Assert.True(coin.activeSelf);
            pool.Despawn(coin);

            Assert.False(coin.activeSelf);
            Assert.Same(coin, pool.Spawn());
        }

        [Fact]
        public void TheDebugConsoleIsMadeOnceAndRemadeAfterItIsDestroyed()
        {
            Engine.Reset();
            RuntimeDebugConsole.Log("first");
            RuntimeDebugConsole.Log("second", 1f, Color.red);
            // Two logs share one console object.
            var console = Assert.Single(Object.FindObjectsOfType<RuntimeDebugConsole>());

            // After Engine.Reset the old console is no longer found, and the next Log makes a new
            // one.
            Engine.Reset();
            RuntimeDebugConsole.Log("third");

            Assert.NotSame(console, Assert.Single(Object.FindObjectsOfType<RuntimeDebugConsole>()));
        }

        [Fact]
        public void TheCameraFitsTheGivenHeight()
        {
            Engine.Reset();
            var go = new GameObject("camera");
            var camera = go.AddComponent<Camera>();
            camera.aspect = 9f / 16f;
            var adjustment = go.AddComponent<CameraAspectRatioAdjustmentBehavior>();
            adjustment.priority = CameraAspectRatioAdjustmentBehavior.ScreenPriorities.Height;
            adjustment.screenHeightinUnits = 16f;

            // One frame lets the behaviour act: with height first, a view 16 units tall gives
            // orthographic size 8, half the height.
            Engine.Frame(1f / 60f);

            Assert.Equal(8f, camera.orthographicSize, 3);
        }

        [Fact]
        public void AnErrorBoxShowsItsMessageUntilOk()
        {
            Engine.Reset();
            var box = new GameObject("errorBox").AddComponent<ErrorBox>();
            Engine.FillBlanks(box);
            // The box starts inactive so the test can see ShowError turn it on.
            box.gameObject.SetActive(false);
            var closed = new TestSubscriber<Unit>();

            box.ShowError("No connection").Subscribe(closed);
            Assert.True(box.gameObject.activeSelf);
            Assert.Equal("No connection", box.messageText.text);
            // Pressing ok hides the box and emits a single Unit on the stream ShowError returned.
            box.okButton.onClick.Invoke();

            Assert.False(box.gameObject.activeSelf);
            closed.CheckEmittedSingle(Unit.Default);
        }
    }
}
