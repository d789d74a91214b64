/*
 * Serializable pairs of a direction with sprites, filled in the Unity inspector. SpriteResource
 * holds one sprite, while SpriteResourceSheet holds a sprite array indexed by color.
 */
using System;
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    [Serializable]
    public class SpriteResource
    {
        [SerializeField] private SpriteDirection direction;
        [SerializeField] private Sprite sprite;

        public SpriteDirection GetDirection()
        {
            return direction;
        }
        
        public Sprite GetSprite()
        {
            return sprite;
        }
    }
    
    [Serializable]
    public class SpriteResourceSheet
    {
        [SerializeField] private SpriteDirection direction;
        [SerializeField] private Sprite[] sprites;
        
        public SpriteDirection GetDirection()
        {
            return direction;
        }
        
        public Sprite GetSprite(int color)
        {
            // There is no bounds check: a color at or above sprites.Length throws
            // IndexOutOfRangeException.
            return sprites[color];
        }
    }
}
