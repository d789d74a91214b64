/*
 * A Goods subtype whose only data is one integer Count.
 */
namespace Match3Engine {
    public class ExtraTime : Goods {
        public int Count;

        public ExtraTime() { }
    }
}
