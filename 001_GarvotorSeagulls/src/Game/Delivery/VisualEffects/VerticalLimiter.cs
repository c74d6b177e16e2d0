/*
 * Holds an object's local height at its starting value every frame, then clamps its world height
 * at the world height it started with. With LimitGreater true it may not rise above that height;
 * otherwise it may not sink below it. Start captures both reference values, and Update resets the
 * local height before clamping. As a result, when the parent moves, the object follows it
 * vertically only on the allowed side of that height.
 */
namespace Garvotor.Seagulls.Game.Delivery.VisualEffects
{
    using UnityEngine;

    public class VerticalLimiter : MonoBehaviour
    {
        public bool LimitGreater;
        private float limitValue;
        private float localTargetPosition;

        private void Start()
        {
            localTargetPosition = transform.localPosition.y;
            limitValue = transform.position.y;
        }

        private Vector3 LimitedPosition => new Vector3(transform.position.x, limitValue, transform.position.z);

        private Vector3 LocalPosition => new Vector3(transform.localPosition.x, localTargetPosition, transform.localPosition.z);

        private void Update()
        {
            LimitVerticalPosition();
        }

        private void LimitVerticalPosition()
        {
            transform.localPosition = LocalPosition;

            if (LimitGreater)
            {
                transform.position = transform.position.y > limitValue ? LimitedPosition : transform.position;
            }
            else
            {
                transform.position = transform.position.y < limitValue ? LimitedPosition : transform.position;
            }
        }
    }
}
