using UnityEngine;

/// <summary>
/// Asset menu entry for an array of sprites; it adds nothing to ArraySO.
/// </summary>
[CreateAssetMenu(menuName = "Scriptable Objects/ArraySO/Sprite", order = 100)]
public class SpriteArraySO : ArraySO<Sprite>
{
    
}
