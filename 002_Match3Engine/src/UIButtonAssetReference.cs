/*
 * Component that sets a Button's highlighted, pressed and disabled sprites from three RefInfo
 * entries when loading, and resets the button's sprite state when clearing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonAssetReference: BaseAssetReference
{
    /// <summary>
    /// Each entry resolves one state sprite; an entry that resolves to null leaves that state's
    /// current sprite as it is.
    /// </summary>
    public RefInfo HighLightedSpriteInfo;
    public RefInfo PressedSpriteInfo;
    public RefInfo DisabledSpriteInfo;

    public override AssetType GetAssetType()
    {
        return AssetType.Button;
    }

    public override void LoadObject()
    {
        Button button = GetComponent<Button>();
        if ( button == null )
        {
            Debug.LogError("button component is null");
            return;
        }

        // SpriteState is a struct, so edits go into this local copy and take effect only when it
        // is assigned back at the end.
        SpriteState spriteState = button.spriteState;
        
        Sprite highlightedSprite = GetAssetObject<Sprite>(HighLightedSpriteInfo);
        if ( highlightedSprite != null )
        {
            spriteState.highlightedSprite = highlightedSprite;
        }

        Sprite pressedSprite = GetAssetObject<Sprite>(PressedSpriteInfo);
        if ( pressedSprite != null )
        {
            spriteState.pressedSprite = pressedSprite;
        }

        Sprite disabledSprite = GetAssetObject<Sprite>(DisabledSpriteInfo);
        if ( disabledSprite != null )
        {
            spriteState.disabledSprite = disabledSprite;
        }

        button.spriteState = spriteState;
    }

    public override void Clear()
    {
        Button button = GetComponent<Button>();
        if ( button != null )
        {
            // A default SpriteState empties every state sprite in a single assignment.
            SpriteState spriteState = new SpriteState();
            button.spriteState = spriteState;
        }
    }

    public override bool NeedLoad()
    {
        return true;
    }
}
