/*
 * A Goods subtype that carries a combined grant: a moves count, a float time addition and integer
 * counts for five named items.
 */
namespace Match3Engine {
    public class ExtraBundle : Goods {
        public int MovesCount;
        public float TimeAdd;
        public int BombsCount;
        public int DynamiteCount;
        public int WarheadsCount;
        public int LightningCount;
        public int HammerCount;

        public ExtraBundle() { }
    }
}
