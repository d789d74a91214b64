/*
 * Holds the lawnmower's sprite sets as an asset and looks one up by movement direction. Each
 * getter maps the direction to one of two stored sprite directions, takes the first array entry
 * with that direction and asks it for a sprite; body, liquid and rivet sheets also take a color
 * index. Up shares the Down variant and Right shares the Left variant.
 * SpriteComponent.SetDirection flips Y for Up and X for Right, which fits that pairing.
 */
using System;
using System.Linq;
using Match3Engine.Builder.Resource;
using UnityEngine;

public class LawnmowerResources : ScriptableObject
{
    [SerializeField] private SpriteResourceSheet[] body;
    [SerializeField] private SpriteResourceSheet[] liquid;
    [SerializeField] private SpriteResource[] glass;
    [SerializeField] private SpriteResource[] blade;
    [SerializeField] private SpriteResourceSheet[] rivet;
    [SerializeField] private SpriteResource[] bladeOver;

    public Sprite GetBody(Match3Engine.MoveDirection bodyDirection, int color)
    {
        var spriteDirection = ToSpriteDirection(bodyDirection);
        // Each array needs an entry for both SpriteDirection.Down and SpriteDirection.Left for a
        // lookup to find a sprite. FirstOrDefault takes the first match, so later entries with the
        // same direction are ignored.
        return body.FirstOrDefault(r => r.GetDirection() == spriteDirection).GetSprite(color);
    }

    public Sprite GetLiquid(Match3Engine.MoveDirection bodyDirection, int color)
    {
        var spriteDirection = ToSpriteDirection(bodyDirection);
        return liquid.FirstOrDefault(r => r.GetDirection() == spriteDirection).GetSprite(color);
    }

    public Sprite GetGlass(Match3Engine.MoveDirection bodyDirection)
    {
        var spriteDirection = ToSpriteDirection(bodyDirection);
        return glass.FirstOrDefault(r => r.GetDirection() == spriteDirection).GetSprite();
    }

    public Sprite GetBlade(Match3Engine.MoveDirection bodyDirection)
    {
        var spriteDirection = ToSpriteDirection(bodyDirection);
        return blade.FirstOrDefault(r => r.GetDirection() == spriteDirection).GetSprite();
    }

    public Sprite GetRivet(Match3Engine.MoveDirection bodyDirection, int color)
    {
        var spriteDirection = ToSpriteDirection(bodyDirection);
        return rivet.FirstOrDefault(r => r.GetDirection() == spriteDirection).GetSprite(color);
    }

    public Sprite GetBladeOver(Match3Engine.MoveDirection bodyDirection)
    {
        var spriteDirection = ToSpriteDirection(bodyDirection);
        return bladeOver.FirstOrDefault(r => r.GetDirection() == spriteDirection).GetSprite();
    }

    private SpriteDirection ToSpriteDirection(Match3Engine.MoveDirection direction)
    {
        switch (direction)
        {
            case Match3Engine.MoveDirection.Down:
            case Match3Engine.MoveDirection.Up:
                return SpriteDirection.Down;
            case Match3Engine.MoveDirection.Left:
            case Match3Engine.MoveDirection.Right:
                return SpriteDirection.Left;
            default:
                // Any MoveDirection other than the four listed throws.
                throw new ArgumentOutOfRangeException();
        }
    }
}
