/*
 * Abstract base for chip components: subclasses supply their Chip and may override Priority and
 * StopDispatch.
 */
using UnityEngine;

namespace Match3Engine
{
    public abstract class ChipBehaviour : MonoBehaviour, IChipBehaviour
    {
        public abstract Chip GetChip();
        
        public virtual int Priority { get; protected set; }
        
        public virtual bool StopDispatch { get; protected set; }
    }
}
