/*
 * Contract for anything that can recompute its layout on request.
 */
namespace ControlledLayout
{
    public interface IWithLayout
    {
        void CalculateLayout();
    }
}
