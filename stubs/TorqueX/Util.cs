// Stand-in for the Torque X engine (GarageGames), written from this game's callers: small utility types.
// Not the engine.
namespace GarageGames.Torque.Util
{
    /// <summary>
    /// An array that can be indexed but not replaced.
    /// </summary>
    public class ReadOnlyArray<T>
    {
        public ReadOnlyArray(T[] items)
        {
            _items = items;
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        private T[] _items;
    }
}

namespace GarageGames.Torque.MathUtil
{
    public struct RectangleF
    {
        public RectangleF(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float X;
        public float Y;
        public float Width;
        public float Height;
    }
}
