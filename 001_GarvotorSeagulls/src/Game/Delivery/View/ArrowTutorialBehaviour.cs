/*
 * Each frame moves the arrow rectangle 3% of the remaining way toward its local origin, so it
 * moves fast at first and slows as it gets close.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    public class ArrowTutorialBehaviour : MonoBehaviour
    {
        public RectTransform MyRect;

        void Update()
        {
            MyRect.localPosition = Vector3.Lerp(MyRect.localPosition, Vector3.zero, 0.03f);
        }
    }
}
