/*
 * Shows this object only while the game is in Bonzo mode and hides it for every other mode.
 */
using Garvotor.Seagulls.Game.Core.Domain;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Scene
{
    public class BonzoFloorActivator : MonoBehaviour
    {
        public void SetActive(GameMode gameMode)
        {
            if (gameMode == GameMode.BonzoMode)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
