using UnityEngine;

/// <summary>
/// Asset menu entry for an array of textures; it adds nothing to ArraySO.
/// </summary>
[CreateAssetMenu(menuName = "Scriptable Objects/ArraySO/Texture", order = 100)]
public class TextureArraySO : ArraySO<Texture>
{
    
}
