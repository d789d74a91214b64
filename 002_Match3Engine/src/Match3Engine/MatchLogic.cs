/*
 * Base for match rules that act on a list of chips. A settable Priority orders them through
 * CompareTo, lowest first.
 */
using System.Collections.Generic;

namespace Match3Engine
{
    public abstract class MatchLogic : IMatchLogic
    {
        public int Priority { get; set; }

        public abstract void ProcessLogic(List<Chip> chips);

        public int CompareTo(IMatchLogic other)
        {
            return Priority != other.Priority
                ? Priority <= other.Priority ? -1 : 1
                : 0;
        }
    }
}
