/*
 * Two probes: a float for a landable surface, and an optional obstacle id that is an empty Maybe
 * when none is found.
 */
using Functional.Maybe;

namespace Garvotor.Seagulls.Game.Core.Domain.Movement
{
    public interface LandableDetection
    {
        float DetectLandable();
        Maybe<int> DetectObstacle();
    }
}
