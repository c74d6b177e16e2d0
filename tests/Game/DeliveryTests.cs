/*
 * Builds Game-scene components by hand, with their child nodes and fields set in code, and steps
 * them by hand. Obstacle movement is driven by feeding time steps to a Subject<float>. Views are
 * driven by calling Engine.Frame. The tests check that a pooled obstacle reused before its sleep
 * ends does not move twice per step, that the goal banner stays at its anchored x on its first
 * frame, and that the sound button's sprite at start matches the global mute flag.
 */
using Garvotor.Seagulls.Game.Delivery.Entities;
using Garvotor.Seagulls.Game.Delivery.View;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using Garvotor.Seagulls.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Garvotor.Tests.Game
{
    /// <summary>Views and entities of the Game scene, built by hand on the engine stand-in.</summary>
    public class DeliveryTests
    {
        private static Transform Node(string name, GameObject parent, Vector3 position)
        {
            // Creates a named child under parent, placed at position relative to that parent.
            var node = new GameObject(name);
            node.transform.SetParent(parent.transform);
            node.transform.localPosition = position;
            return node.transform;
        }

        [Fact]
        public void AMovingObstacleReusedBeforeItsSleepEndsMovesOnce()
        {
            Engine.Reset();
            var go = new GameObject("MovingObstacle");
            // The object is inactive while its components are added and wired. In Unity, Awake and
            // OnEnable are then held back until SetActive(true), when the limits and the moving
            // part are already set.
            go.SetActive(false);
            var obstacle = go.AddComponent<MovingHorizontalObstacle>();
            obstacle.LeftLimit = Node("LeftLimit", go, new Vector3(-2.5f, 0f, 0f));
            obstacle.RightLimit = Node("RightLimit", go, new Vector3(2.5f, 0f, 0f));
            obstacle.MovingPart = Node("MovingPart", go, new Vector3(0f, 0f, 10f));
            obstacle.WheelRotator = obstacle.MovingPart.gameObject.AddComponent<AutoRotate>();
            go.SetActive(true);
            var timeline = new Subject<float>();

            // Limits 5 apart at speed 5 and 10 units ahead at level speed 8: a 1.25 s sleep.
            obstacle.Initialize(timeline, 5f, -8f);
            // At 1 s the first sleep of 1.25 s has not ended yet.
            timeline.OnNext(1f);
            // Deactivating and reactivating, then calling Initialize again, is the reuse from a
            // pool that this test is about.
            go.SetActive(false);
            go.SetActive(true);
            obstacle.Initialize(timeline, 5f, -8f);
            timeline.OnNext(0.5f);
            // 1.5 s after the second Initialize, the sleep is over and the part is moving.
            timeline.OnNext(1f);
            var x = obstacle.MovingPart.localPosition.x;
            timeline.OnNext(0.1f);

            // Expected: speed 5 × 0.1 s = 0.5 units, checked to 3 decimals. If the first
            // Initialize were still driving the part, the step would be 1.0.
            Assert.Equal(0.5f, System.Math.Abs(obstacle.MovingPart.localPosition.x - x), 3);
        }

        [Fact]
        public void TheGoalBannerStartsHiddenAtItsAnchoredX()
        {
            Engine.Reset();
            var canvas = new GameObject("Canvas");
            canvas.transform.position = new Vector3(540f, 960f, 0f);
            var banner = new GameObject("InGameGoalView");
            banner.AddComponent<RectTransform>();
            banner.transform.SetParent(canvas.transform);
            var rect = (RectTransform)banner.transform;
            // The banner is anchored at x 0, 800 up, with a 600 by 150 size, inside a canvas
            // placed at 540, 960.
            rect.anchoredPosition = new Vector2(0f, 800f);
            rect.sizeDelta = new Vector2(600f, 150f);
            Engine.FillBlanks(banner.AddComponent<InGameGoalView>());

            Engine.Frame(1f / 60f);

            // After the first frame, x is still the anchored 0.
            Assert.Equal(0f, rect.anchoredPosition.x);
        }

        private static EnableMuteSoundBehavior SoundButtonStartedWith(bool mute)
        {
            var button = new GameObject("SoundButton");
            button.AddComponent<Image>();
            var behaviour = button.AddComponent<EnableMuteSoundBehavior>();
            Engine.FillBlanks(behaviour);
            // Mute is set after the component is added but before the frame in which it starts, so
            // its start-up reads this value.
            UnitySoundSystem.Mute = mute;
            Engine.Frame(1f / 60f);
            return behaviour;
        }

        [Fact]
        public void TheSoundButtonShowsTheMuteStateAtStart()
        {
            // Mute is static and shared by every test, so its value is saved here and put back in
            // finally.
            var wasMuted = UnitySoundSystem.Mute;
            try
            {
                Engine.Reset();
                var unmuted = SoundButtonStartedWith(false);
                var muted = SoundButtonStartedWith(true);

                Assert.Same(unmuted.SoundOn, unmuted.GetComponent<Image>().overrideSprite);
                Assert.Same(muted.SoundOff, muted.GetComponent<Image>().overrideSprite);
            }
            finally
            {
                UnitySoundSystem.Mute = wasMuted;
            }
        }
    }
}
