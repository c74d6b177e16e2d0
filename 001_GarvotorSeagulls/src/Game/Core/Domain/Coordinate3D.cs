/*
 * Immutable three-axis float position; any axis left out of the constructor is zero.
 */
namespace Garvotor.Seagulls.Game.Core.Domain
{
    public struct Coordinate3D
    {
        public Coordinate3D(float x = 0f, float y = 0f, float z = 0f)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float X { get; }
        public float Y { get; }
        public float Z { get; }
    }
}
