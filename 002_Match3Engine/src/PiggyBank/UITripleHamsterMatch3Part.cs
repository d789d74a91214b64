/*
 * Match-3 hamster view that swaps the head and body sprites and moves the coin balance to match
 * the event's current stage, both on Init and whenever it is re-enabled after Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PiggyBank
{
    public class UITripleHamsterMatch3Part : UIPiggyBankMatch3Part
    {
        [SerializeField]
        protected RectTransform m_HamsterBody;
        public Vector3[] coinsBalacePositions;
        public SpriteDataBase hamsterHeads;
        public SpriteDataBase hamsterBodies;

        public override void Init(SpecialEventItem eventItem)
        {
            base.Init(eventItem);
            SetHamsterParts();
        }

        public void SetHamsterParts()
        {
            m_AnimatedTarget.GetComponent<Image>().sprite = hamsterHeads.GetAsset(m_PiggyBankEventItem.Stage);
            m_HamsterBody.GetComponent<Image>().sprite = hamsterBodies.GetAsset(m_PiggyBankEventItem.Stage);
            // coinsBalacePositions needs an entry for every index Stage can return.
            m_CoinsBalanceRoot.position = coinsBalacePositions[m_PiggyBankEventItem.Stage];
        }

        private void OnEnable()
        {
            if (m_PiggyBankEventItem != null)
                SetHamsterParts();
        }
    }
}
