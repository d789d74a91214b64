/*
 * Extends SpriteComponent with setters for three float properties of the sprite's material: fill
 * amount, direction and flip. Renderer.material gives this renderer its own material instance, so
 * the values change only this sprite.
 */
using UnityEngine;

namespace Match3Engine.LawnmowerBuilder
{
    public class Liquid : SpriteComponent
    {
        private readonly string _filledParamName = "_Filled";
        private readonly string _directionParamName = "_Direction";
        private readonly string _flipParamName = "_Flip";

        public void SetFilled(float value)
        {
            spriteRenderer.material.SetFloat(_filledParamName, value);
        }

        public void SetDirection(float value)
        {
            // Values outside 0 to 1 are dropped, leaving the last valid direction in place.
            if (0f <= value && value <= 1f)
            {
                spriteRenderer.material.SetFloat(_directionParamName, value);
            }
        }

        public void SetFlip(bool value)
        {
            if (value)
            {
                spriteRenderer.material.SetFloat(_flipParamName, 1f);
            }
            else
            {
                spriteRenderer.material.SetFloat(_flipParamName, 0f);
            }
        }
    }
}
