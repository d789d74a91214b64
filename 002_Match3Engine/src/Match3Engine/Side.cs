/*
 * Null is 0 and therefore the default; then come four edges and four diagonals.
 */
namespace Match3Engine
{
    public enum Side
    {
        Null   = 0,
        Top    = 1,
        Bottom = 2,
        Right  = 3,
        Left   = 4,
        TopRight    = 5,
        TopLeft     = 6,
        BottomRight = 7,
        BottomLeft  = 8,
    }
}
