/*
 * Groups the glass sprite and the Liquid component set in the Inspector and hands each out. It
 * shows or hides both by switching this GameObject active or inactive.
 */
using UnityEngine;

namespace Match3Engine.LawnmowerBuilder
{
    public class LawnmowerBottle : MonoBehaviour
    {
        [SerializeField] private SpriteComponent _glass;
        [SerializeField] private Liquid _liquid;

        public SpriteComponent GetGlass()
        {
            return _glass;
        }

        public Liquid GetLiquid()
        {
            return _liquid;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
