/*
 * Abstract base for daily business nodes, adding the maxCount passed to their items.
 */
namespace Business
{
    public abstract class DailyBusinessNode: BusinessNode
    {
        public int maxCount;
    }
}
