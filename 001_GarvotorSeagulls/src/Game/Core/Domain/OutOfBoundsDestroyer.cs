/*
 * Signals, or removes an item, once forward travel passes a bound in either direction.
 */
using System;
using UniRx;
using Garvotor.Seagulls.Game.Core.Domain.Pieces;
using Garvotor.Seagulls.Game.Core.Domain.Services;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public class OutOfBoundsDestroyer
    {
        readonly float bound;
        readonly IObservable<float> forwardMovement;

        public OutOfBoundsDestroyer(IObservable<float> forwardMovement, float bound)
        {
            this.bound = bound;
            this.forwardMovement = forwardMovement;
        }

        public IObservable<Unit> WhenOutOfBounds()
        {
            return forwardMovement
                .First(travelled => Math.Abs(travelled) > bound)
                .AsUnitObservable();
        }

        /// <summary>
        /// Removes the id on the first crossing unless it is already gone; the subscription is not
        /// kept, so it cannot be cancelled here.
        /// </summary>
        public virtual void SetToDestroy<T>(int id, Repository<T> repository)
        {
            forwardMovement
                .First(travelled => Math.Abs(travelled) > bound)
                .Where(_ => repository.Exists(id))
                .Subscribe(_ => repository.Remove(id));
        }
    }
}
