/*
 * Destroys a chip; both flags are optional, and notify defaults to true.
 */
namespace Match3Engine
{
    public interface IDestroyHandler
    {
        void DestroyChipFunction(bool destroyOption = false, bool notify = true);
    }
}
