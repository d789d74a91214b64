/*
 * Replaces the sprites on its configured image targets with sprites from a list, matched by id.
 * Targets without a match keep their current sprite.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIReskinElement : MonoBehaviour
{
    [SerializeField] private List<ImageWithId> reskinTargets = new List<ImageWithId>();

    private void Start()
    {
        
    }

    public void ReskinElements(List<SpriteWithId> sprites)
    {
        for (int i = 0; i < reskinTargets.Count; i++)
        {
            // If ids repeat in the list, the first matching entry wins.
            var sprite = sprites.Find(x => x.spriteId.Equals(reskinTargets[i].imageId) );
            if (sprite == null)
            {
                continue;
            }
            reskinTargets[i].image.sprite = sprite.spriteReference.GetSource();
        }
    }
}
