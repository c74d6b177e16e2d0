using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Generic;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    /// <summary>
    /// Casts the player's rays every frame: frontal rays forward from the player's position and one
    /// separation above and below it, downward rays down from it and one separation ahead and
    /// behind. A contact is reported when it starts, not on every frame it lasts.
    /// </summary>
    public class UnityCollisions : Collisions
    {
        private readonly UnityIdGameObjectMap idGameObjectMap;
        private readonly float frontalRayLength;
        private readonly float downwardsRayLength;
        private readonly Vector3[] frontalOrigins;
        private readonly Vector3[] downwardsOrigins;

        public UnityCollisions(UnityIdGameObjectMap idGameObjectMap, float frontalRayLength, float downwardsRayLength,
            float frontRaySeparation, float downwardsRaySeparation)
        {
            this.idGameObjectMap = idGameObjectMap;
            this.frontalRayLength = frontalRayLength;
            this.downwardsRayLength = downwardsRayLength;
            frontalOrigins = new[] { Vector3.zero, Vector3.up * frontRaySeparation, Vector3.down * frontRaySeparation };
            downwardsOrigins = new[] { Vector3.zero, Vector3.forward * downwardsRaySeparation, Vector3.back * downwardsRaySeparation };
        }

        /// <summary>
        /// The Landable id of each obstacle the frontal rays start touching.
        /// </summary>
        public IObservable<int> EnterFrontalCollision(int playerId)
        {
            return Entered(Touching<ObstacleBehaviour>(playerId, FrontalHits))
                .Select(obstacle => obstacle.Id);
        }

        /// <summary>
        /// Calls onGround for each Landable the downward rays start touching and onUnground for each
        /// they stop touching, grounds first, so stepping from one floor onto the next never leaves
        /// the count at zero. It runs until the player is destroyed.
        /// </summary>
        public void BottomCollision(int playerId, Action onGround, Action onUnground)
        {
            Touching<Landable>(playerId, DownwardsHits)
                .StartWith(new Landable[0])
                .Pairwise((previous, current) => Tuple.Create(current.Except(previous).Count(), previous.Except(current).Count()))
                .TakeUntilDestroy(idGameObjectMap.Get(playerId).transform)
                .Subscribe(changes =>
                {
                    for (var i = 0; i < changes.Item1; i++) onGround();
                    for (var i = 0; i < changes.Item2; i++) onUnground();
                });
        }

        /// <summary>
        /// Each pickup that either set of rays starts touching.
        /// </summary>
        public IObservable<PickedUpItemMessage> PickedUpItem(int playerId)
        {
            return Entered(Touching<PickupBehaviour>(playerId, position => FrontalHits(position).Concat(DownwardsHits(position))))
                .Select(pickup => new PickedUpItemMessage(pickup.Id, pickup.GetPickupType()));
        }

        private IObservable<T[]> Touching<T>(int playerId, Func<Vector3, IEnumerable<RaycastHit>> hits)
        {
            var player = idGameObjectMap.Get(playerId).transform;
            return Observable.EveryUpdate()
                .Select(_ => hits(player.position).FilterComponentFromHits<T>().Distinct().ToArray());
        }

        private IEnumerable<RaycastHit> FrontalHits(Vector3 position)
        {
            return frontalOrigins.Select(origin => Raycast(position + origin, Vector3.forward, frontalRayLength));
        }

        private IEnumerable<RaycastHit> DownwardsHits(Vector3 position)
        {
            return downwardsOrigins.Select(origin => Raycast(position + origin, Vector3.down, downwardsRayLength));
        }

        private static IObservable<T> Entered<T>(IObservable<T[]> touching)
        {
            return touching
                .StartWith(new T[0])
                .Pairwise((previous, current) => current.Except(previous))
                .SelectMany(entered => entered);
        }

        private static RaycastHit Raycast(Vector3 origin, Vector3 direction, float length)
        {
            RaycastHit hit;
            // On a miss the hit keeps no collider, and FilterComponentFromHits skips it.
            Physics.Raycast(origin, direction, out hit, length);
            return hit;
        }
    }
}
