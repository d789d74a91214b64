/*
 * A ScriptableObject base for cutscene nodes that re-exposes the inherited name and hideFlags and
 * can copy itself.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class Node : ScriptableObject
    {
        public new string name
        {
            get { return base.name; }
            set { base.name = value; }
        }

        public new HideFlags hideFlags
        {
            get { return base.hideFlags; }
            set { base.hideFlags = value; }
        }
        
        public virtual Node Clone()
        {
            // Instantiate makes a new object copied from this asset; subclasses can override
            // Clone.
            return Instantiate(this);
        }
    }
}
