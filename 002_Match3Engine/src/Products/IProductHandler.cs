/*
 * Event handler with three overloads that track a product movement by action id, one plain and the
 * others adding an ads placement or a count.
 */
namespace Products
{
    public interface IProductHandler : Assets.Scripts.Core.IEventHandler
    {
        void TrackProductMovement(Product product, int productActionId);
        void TrackProductMovement(Product product, int productActionId, string adsPlacement);
        void TrackProductMovement(Product product, int productActionId, int count);
    }
}
