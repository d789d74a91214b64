/*
 * On disable, unloads the texture behind the Image's current sprite from memory.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnloadTextureOnDisable : MonoBehaviour
{
    public Image image;
    
    private void OnDisable()
    {
        Resources.UnloadAsset(image.sprite.texture);
    }
}
