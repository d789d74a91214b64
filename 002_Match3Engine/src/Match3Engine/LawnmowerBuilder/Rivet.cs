/*
 * Adds nothing to SpriteComponent; gives the rivet sprite its own component type.
 */
using Match3Engine.LawnmowerBuilder;
using UnityEngine;

namespace Match3Engine.LawnmowerBuilder
{
    public class Rivet : SpriteComponent
    {
        
    }
}
