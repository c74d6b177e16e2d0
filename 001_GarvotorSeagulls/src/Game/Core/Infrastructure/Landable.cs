/*
 * Anything that can be landed on, identified by an int id.
 */
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public interface Landable
    {
        int Id { get; }
    }
}
