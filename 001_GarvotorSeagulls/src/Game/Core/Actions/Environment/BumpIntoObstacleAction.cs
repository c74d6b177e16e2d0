/*
 * Reports hitting an obstacle by emitting a Unit on the shared subject; how the game reacts is
 * left to its subscribers.
 */
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Actions.Environment
{
    public class BumpIntoObstacleAction
    {
        private readonly ISubject<Unit> onBumpIntoObstacle;

        public BumpIntoObstacleAction(ISubject<Unit> onBumpIntoObstacle)
        {
            this.onBumpIntoObstacle = onBumpIntoObstacle;
        }

        public void Do()
        {
            onBumpIntoObstacle.OnNext(Unit.Default);
        }
    }
}
