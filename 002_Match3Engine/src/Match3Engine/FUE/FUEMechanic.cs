/*
 * ScriptableObject asset, created from the FUE menu, holding an ordered list of FUEAction entries.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Match3Engine.FUE
{
    [CreateAssetMenu(menuName = "FUE/Create mechanic")]
    public class FUEMechanic: ScriptableObject
    {
        [HideInInspector] public List<FUEAction> actions = new List<FUEAction>();
    }
}
