/*
 * Coin content whose power is shown by how many coin sprites are enabled. Each Attack reports a
 * collect for item 12 when the session still needs it, then lowers power by one and destroys the
 * parent once power runs out.
 */
using UnityEngine;

namespace Match3Engine
{
    public class CoinContent : ContentItem
    {
        [SerializeField] private Core.ArtRootComponent _artRoot;
        [SerializeField] private SpriteRenderer[] _coinRenderers;
        
        private int _power;

        public override Core.ArtRootComponent ArtRoot => _artRoot;
        
        public void Initialize(int power)
        {
            // Power is clamped to the renderer count. With 3 renderers and power 2, SetCoin(1)
            // enables renderers 0 and 1 and disables renderer 2.
            _power = Mathf.Clamp(power, 0, _coinRenderers.Length);
            SetCoin(_power - 1);
        }

        public override bool Attack()
        {
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect(12))
            {
                var data = new CollectItemData {
                    id = 12, 
                    item = this.transform, 
                    bornPos = GetParent().GetSlot().transform.position,
                    simple = true
                };
                
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
            }

            // At power 1 this drops to 0, so the parent is destroyed instead of showing a skin.
            if (--_power > 0)
                SetCoin(_power - 1);
            else
                GetParent().Destroy();
            return true;
        }

        void SetCoin(int skin)
        {
            for(var i = 0; i < _coinRenderers.Length; ++i)
            {
                _coinRenderers[i].enabled = i <= skin;
            }
        }
    }
}
