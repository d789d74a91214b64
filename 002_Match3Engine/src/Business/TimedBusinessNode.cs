/*
 * Abstract base for timed business nodes, adding the time array passed to their items.
 */
using UnityEngine;

namespace Business
{
    public abstract class TimedBusinessNode : BusinessNode
    {
        [Header("TimedBusiness")]
        public int[] time;
    }
}
