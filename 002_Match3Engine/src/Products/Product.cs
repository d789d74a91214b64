/*
 * Reward product that pairs a count with a ProductSource. Use and CanBeUsed delegate to the
 * source, and tracking reports the source's name, the count and the parent pack's source id to
 * analytics.
 */
using UnityEngine;

namespace Products
{
    [System.Serializable]
    public class Product : BaseProduct
    {
        [SerializeField]
        protected ProductSource m_Source;
        public ProductSource Source
        {
            get { return m_Source; }
        }
        
        public Product(int count, ProductSource source)
        {
            // m_Count is inherited from BaseProduct; the parameterless constructor leaves both
            // fields at their defaults.
            m_Count = count;
            m_Source = source;
        }

        public Product()
        {
            
        }

        public override void Use()
        {
            m_Source.DoAction(m_Count);
        }

        public override bool CanBeUsed()
        {
            return m_Source.CanBeDone();
        }

        public override void Track()
        {
            // Uses the parent pack's category with no level source, so ParentProductsPack must be
            // set before tracking.
            Track(ParentProductsPack.Category, "none");
        }

        public override void Track (string category, string levelSourceTypeId = "none")
        {
            AnalyticsController.Instance.TrackReward(Source.ProductName, Count, ParentProductsPack.SourceId, category, levelSourceTypeId);
        }

        /// <summary>
        /// These two overloads report nothing.
        /// </summary>
        public override void Track(int productActionId, string adsPlacement)
        {
        }

        public override void Track (int productActionId, int coins)
        {
        }

        public override void TrackProductMovement(string action, string triggerId, string triggerSourceId)
        {
            // Fills the shared collector data first, then ProductMovement sends it.
            AnalyticsController.Instance.analyticsDataCollector.productMovementData.SetData(Source.ProductName, Count,
             Source.GetProductBalance(), action, triggerId, triggerSourceId);
            AnalyticsController.Instance.ProductMovement();
        }
    }
}
