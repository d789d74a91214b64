/*
 * Base for fixed board items: a public id and an abstract Initialize.
 */
using UnityEngine;

namespace Match3Engine
{
    public abstract class Immovable : ChipBehaviour
    {
        public int id;

        public abstract void Initialize();
    }
}
