/*
 * Movement states covering idle, running, jumps, rolls, landing, lane moves, falling and losing.
 */
using UnityEngine;
namespace Garvotor.Seagulls.Game.Core.Domain
{
    public enum MovementState
    {
        Idle,
        Running,
        Jumping,
        SuperJumping,
        Landed,
        Rolling,
        Losing,
        MoveRight,
        MoveLeft,
        Falling
    }
}
