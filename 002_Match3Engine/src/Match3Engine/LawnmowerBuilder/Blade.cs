/*
 * Adds nothing to SpriteComponent; gives the blade sprite its own component type.
 */
using Match3Engine.LawnmowerBuilder;
using UnityEngine;

namespace Match3Engine.LawnmowerBuilder
{
    public class Blade : SpriteComponent
    {
        
    }
}
