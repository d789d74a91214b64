/*
 * Two sprite directions: Left is 0, and so the default, and Down is 1.
 */
namespace Match3Engine.Builder.Resource
{
    public enum SpriteDirection
    {
        Left,
        Down,
    }
}
