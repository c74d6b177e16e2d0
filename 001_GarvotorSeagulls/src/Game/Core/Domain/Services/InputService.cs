/*
 * Player input as streams: Unit events for up, down, left and right, and a float stream for
 * sideways movement.
 */
using System;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Domain.Services
{
    public interface InputService
    {
        IObservable<Unit> Up { get; }
        IObservable<Unit> Down { get; }
        IObservable<Unit> Left { get; }
        IObservable<Unit> Right { get; }
        IObservable<float> Sideways { get; }
    }
}
