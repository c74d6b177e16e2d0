/*
 * Immutable event value holding the current speed and the animation-speed fraction sent when the
 * runner speeds up.
 */
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.Movement
{
	public struct SpeedIncreasedMessage
	{
		public SpeedIncreasedMessage(float currentSpeed,float animationSpeedIncrease)
		{
			AnimationSpeedIncrease = animationSpeedIncrease;
			CurrentSpeed = currentSpeed;
		}

		public float AnimationSpeedIncrease { get; }
		public float CurrentSpeed { get; }
	}
}
