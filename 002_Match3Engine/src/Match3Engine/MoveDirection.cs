/*
 * Four move directions; Down is 0 and so the default value.
 */
namespace Match3Engine
{
    public enum MoveDirection
    {
        Down,
        Up,
        Left,
        Right
    }
}
