/*
 * Exposes the end signals of the first-run tutorial, based on a distance stream and the session's
 * FtuxWilly flag.
 */
using System;
using UniRx;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Domain
{
    public class Onboarding
    {
        readonly IObservable<float> distance;
        readonly Metagame.Core.Domain.Services.GameSession gameSession;

        public Onboarding(IObservable<float> distance, Metagame.Core.Domain.Services.GameSession gameSession)
        {
            this.distance = distance;
            this.gameSession = gameSession;
        }

        public IObservable<Unit> FirstTimeEnded => distance.First(dist => gameSession.FtuxWilly == 1).AsUnitObservable();
        /// <summary>
        /// FtuxWilly is read each time the property is read: nonzero gives a stream that completes
        /// at once, and zero ends when the distance passes 100 in either direction.
        /// </summary>
        public IObservable<Unit> OnEnded =>
            gameSession.FtuxWilly != 0
                ? Observable.Empty<Unit>()
                : distance.First(dist => Mathf.Abs(dist) > 100).AsUnitObservable();
    }
}
