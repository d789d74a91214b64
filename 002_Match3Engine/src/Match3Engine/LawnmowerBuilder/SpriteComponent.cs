/*
 * Base for the lawnmower's sprite parts: wraps one SpriteRenderer, swaps its sprite, and mirrors
 * it by direction, flipping X only for Right and Y only for Up.
 */
using UnityEngine;

namespace Match3Engine.LawnmowerBuilder
{
    public class SpriteComponent : MonoBehaviour
    {
        [SerializeField] protected SpriteRenderer spriteRenderer;

        public virtual void SetSprite(Sprite sprite)
        {
            spriteRenderer.sprite = sprite;
        }

        public virtual void SetDirection(MoveDirection direction)
        {
            spriteRenderer.flipX = direction == MoveDirection.Right;
            spriteRenderer.flipY = direction == MoveDirection.Up;
        }
    }
}
