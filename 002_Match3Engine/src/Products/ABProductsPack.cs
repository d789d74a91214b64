/*
 * Products pack that wraps a list of packs and acts exactly like the first one. Key, Use, source
 * ids, tracking and the product list are all forwarded to packs[0]. Writes to SourceId and
 * SourceTypeId also go to that pack, so the wrapper keeps no copy of them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Products
{
    [CreateAssetMenu(menuName = "Products/Packs/ABProductsPack")]
    public class ABProductsPack : BaseProductsPack
    {
        [SerializeField]
        string packId;
        [SerializeField]
        List<BaseProductsPack> packs = new List<BaseProductsPack>();

        /// <summary>
        /// Always returns the first entry. An empty packs list throws ArgumentOutOfRangeException,
        /// and a null first entry makes every forwarding member throw.
        /// </summary>
        public BaseProductsPack GetProductsPack()
        {
            return packs[0];
        }

        /// <summary>
        /// Uses an as cast, so it returns null instead of throwing when the first pack is not a T.
        /// </summary>
        public T GetProductsPack<T>() where T : BaseProductsPack
        {
            return packs[0] as T;
        }

        public override string Key
        {
            get
            {
                return GetProductsPack().Key;
            }
        }

        public override void Use()
        {
            GetProductsPack().Use();
        }

        public override string SourceId
        {
            get
            {
                return GetProductsPack().SourceId;
            }
            internal set
            {
                GetProductsPack().SourceId = value;
            }
        }
        public override int SourceTypeId
        {
            get
            {
                return GetProductsPack().SourceTypeId;
            }
            internal set
            {
                GetProductsPack().SourceTypeId = value;
            }
        }

        public override void Track(int productActionId)
        {
            GetProductsPack().Track(productActionId);
        }

        public override void Track(int productActionId, string adsPlacement)
        {
            GetProductsPack().Track(productActionId, adsPlacement);
        }

        public override List<BaseProduct> GetBaseProducts()
        {
            return GetProductsPack().GetBaseProducts();
        }
    }
}
