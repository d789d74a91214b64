/*
 * Holds a texture reference and a list of sprites; GetSprite returns the first sprite with the
 * exact name, or null, and AddSprite appends without checking for duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Location/SpriteAssetData")]
public class SpriteAssetData : ScriptableObject
{
    public Texture atlass;

    [SerializeField]
    protected List<Sprite> m_Sprites = new List<Sprite>();

    public Sprite GetSprite(string name)
    {
        return m_Sprites.Find(x => x.name == name);
    }

    public void AddSprite(Sprite sprite)
    {
        m_Sprites.Add(sprite);
    }
}
