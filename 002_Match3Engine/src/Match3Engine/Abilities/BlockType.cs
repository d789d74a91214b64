/*
 * Block kinds; CartonBox and Litchi take the implicit values 3 and 4.
 */
namespace Match3Engine.Abilities
{
    public enum BlockType 
    {
        Box = 0,
        ColorMask = 1,
        Stone = 2,
		CartonBox,
		Litchi,
    }
}
