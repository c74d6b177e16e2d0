/*
 * Places box colliders around a player object and checks what UnityCollisions reports: frontal
 * bumps, grounding and ungrounding on floors, and pickups. The player is mapped to id 0, ray
 * lengths and separations come from a default UnityGameConfiguration, and each Frame call runs one
 * 1/60 s engine step between position changes.
 */
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using UniRx;
using UnityEngine;
using Xunit;

namespace Garvotor.Tests.Infrastructure
{
    /// <summary>
    /// The runner stands at y = 1 over a floor whose top is y = 0, with the shipped ray settings.
    /// </summary>
    public class UnityCollisionsTests
    {
        private const int PlayerId = 0;
        private readonly GameObject player;
        private readonly UnityCollisions collisions;

        public UnityCollisionsTests()
        {
            Engine.Reset();
            player = new GameObject("Player");
            player.transform.position = new Vector3(0, 1, 0);
            var map = new UnityIdGameObjectMap();
            map.Map(PlayerId, player);
            var configuration = ScriptableObject.CreateInstance<UnityGameConfiguration>();
            collisions = new UnityCollisions(map, configuration.GetFrontalRayLength, configuration.GetDownwardsRayLength,
                configuration.GetFrontRaySeparation, configuration.GetDownwardsRaySeparation);
        }

        private static T Box<T>(Vector3 position, Vector3 size) where T : Component
        {
            var box = new GameObject(typeof(T).Name);
            box.transform.position = position;
            box.AddComponent<BoxCollider>().size = size;
            return box.AddComponent<T>();
        }

        private static void Frame() => Engine.Frame(1 / 60f);

        [Fact]
        public void AnObstacleAheadIsBumpedOncePerContact()
        {
            var bumps = new List<int>();
            // The obstacle spans y 0 to 1.5, covering the runner at y 1; at z 3 its near face is
            // at 2.5, out of the frontal reach.
            var obstacle = Box<ObstacleBehaviour>(new Vector3(0, 0.75f, 3), new Vector3(2, 1.5f, 1));
            collisions.EnterFrontalCollision(PlayerId).Subscribe(bumps.Add);

            Frame();
            Assert.Empty(bumps);
            // At z 1.2 the near face is at 0.7, and two frames in contact still give a single
            // bump.
            obstacle.transform.position = new Vector3(0, 0.75f, 1.2f);
            Frame();
            Frame();
            Assert.Equal(new[] { obstacle.Id }, bumps);
            // Leaving and coming back counts as a new contact and a second bump.
            obstacle.transform.position = new Vector3(0, 0.75f, 3);
            Frame();
            obstacle.transform.position = new Vector3(0, 0.75f, 1.2f);
            Frame();
            Assert.Equal(2, bumps.Count);
        }

        [Fact]
        public void AJumpHighEnoughClearsTheObstacle()
        {
            var bumps = new List<int>();
            Box<ObstacleBehaviour>(new Vector3(0, 0.75f, 1.2f), new Vector3(2, 1.5f, 1));
            // At y 2 the runner is above the obstacle's top at 1.5.
            player.transform.position = new Vector3(0, 2, 0);
            collisions.EnterFrontalCollision(PlayerId).Subscribe(bumps.Add);

            Frame();

            Assert.Empty(bumps);
        }

        [Fact]
        public void GroundsOnEachFloorItStartsTouchingBeforeUngroundingTheOneItLeaves()
        {
            var contacts = new List<string>();
            // The two 30-long floors meet at z 0: the first covers z -30 to 0, the second 0 to 30.
            Box<FloorBehaviour>(new Vector3(0, -0.5f, -15), new Vector3(7.5f, 1, 30));
            Box<FloorBehaviour>(new Vector3(0, -0.5f, 15), new Vector3(7.5f, 1, 30));
            player.transform.position = new Vector3(0, 1, -1);
            collisions.BottomCollision(PlayerId, () => contacts.Add("ground"), () => contacts.Add("unground"));

            Frame();
            // The asserted order grounds the second floor before the first is let go, and lifting
            // the runner to y 3 ungrounds the last one.
            player.transform.position = new Vector3(0, 1, 0.1f);
            Frame();
            player.transform.position = new Vector3(0, 1, 1);
            Frame();
            player.transform.position = new Vector3(0, 3, 1);
            Frame();

            Assert.Equal(new[] { "ground", "ground", "unground", "unground" }, contacts);
        }

        [Fact]
        public void APickupReachedIsPickedUpOnce()
        {
            var picked = new List<PickedUpItemMessage>();
            var coin = Box<CoinPickUpBehaviour>(new Vector3(0, 1, 0.8f), new Vector3(0.5f, 0.5f, 0.5f));
            coin.Id = 7;
            collisions.PickedUpItem(PlayerId).Subscribe(picked.Add);

            // Two frames inside the coin still yield one pickup, carrying the coin's id and type.
            Frame();
            Frame();

            var item = Assert.Single(picked);
            Assert.Equal(7, item.Id);
            Assert.Equal(PickupType.Coin, item.PickupType);
        }
    }
}
