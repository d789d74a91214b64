/*
 * Nested priced pack whose SourceTypeId falls back to the movement source id of the current
 * match-3 type.
 */
using Match3Engine;
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Packs/NestedMatch3ProductsPackWithPrice")]
    public class NestedMatch3ProductsPackWithPrice : NestedProductsPackWithPrice
    {
        /// <summary>
        /// A stored value of -1 means unset. Any other stored value wins; with -1, the id is taken
        /// from LevelLoadController.Match3Type.
        /// </summary>
        public override int SourceTypeId
        {
            get
            {
                return m_SourceTypeId != -1 ? m_SourceTypeId : AnalyticsConstants.GetMovementSourceId(LevelLoadController.Match3Type);
            }
        }
    }
}
