/*
 * Holds per-color sprite arrays for bottle visuals and hands back the entry at a color index. Each
 * getter indexes its array directly with no bounds check, so the color must be below that array's
 * length.
 */
using UnityEngine;

namespace Match3Engine.Builder.Resource
{
    public class ColorBottleResource : ScriptableObject
    {
        [SerializeField] private Sprite[] liquid;
        [SerializeField] private Sprite[] liquidTop;
        [SerializeField] private Sprite[] bottleTop;
        [SerializeField] private Sprite[] bottleLabel;
        [SerializeField] private Sprite[] bottleLabelTraining;

        public Sprite GetLiquid(int color)
        {
            return liquid[color];
        }

        public Sprite GetLiquidTop(int color)
        {
            return liquidTop[color];
        }
        
        public Sprite GetBottleTop(int color)
        {
            return bottleTop[color];
        }
        
        public Sprite GetLabel(int color)
        {
            // In Training mode the label comes from the separate training array; in every other
            // mode it comes from bottleLabel.
            return LevelLoadController.Match3Type != Match3Type.Training ? bottleLabel[color] : bottleLabelTraining[color];
        }
    }
}
