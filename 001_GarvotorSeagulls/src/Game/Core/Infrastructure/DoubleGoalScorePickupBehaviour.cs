/*
 * Tags an object as a DoubleGoals pickup through its fixed PickupType, with an Id that other code
 * can set.
 */
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class DoubleGoalScorePickupBehaviour : MonoBehaviour, PickupBehaviour
    {
        private static PickupType PickupType => PickupType.DoubleGoals;
        
        public int Id { get; set; }

        public PickupType GetPickupType()
        {
            return PickupType;
        }
    }
}
