/*
 * Passes each sideways input value unchanged to the subject given at construction, so scaling,
 * clamping and blocking are left to its subscribers.
 */
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions.Movement
{
    /// <summary>
    /// Continuous sideways input, used in Bonzo mode.
    /// </summary>
    public class MoveSidewaysAction
    {
        private readonly ISubject<float> sidewaysDelta;

        public MoveSidewaysAction(ISubject<float> sidewaysDelta)
        {
            this.sidewaysDelta = sidewaysDelta;
        }

        /// <summary>
        /// Any float is sent as it is, since no range or sign is checked here.
        /// </summary>
        public void Do(float delta)
        {
            sidewaysDelta.OnNext(delta);
        }
    }
}
