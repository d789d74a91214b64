/*
 * Shop item status values 0 to 2: unlocked, locked and bought.
 */
namespace Shop
{
    public enum Status : int
    {
        unlocked,
        locked,
        bought,
    }
}
