/*
 * Groups the rivet, blade-over and blade sprite components set in the Inspector and hands each out
 * through a getter. It shows or hides them together by switching this GameObject's active state,
 * which also switches off its children.
 */
using UnityEngine;

namespace Match3Engine.LawnmowerBuilder
{
    public class LawnmowerBlade : MonoBehaviour
    {
        [SerializeField] private SpriteComponent _rivet;
        [SerializeField] private SpriteComponent _bladeOver;
        [SerializeField] private SpriteComponent _blade;

        public SpriteComponent GetBlade()
        {
            return _blade;
        }

        public SpriteComponent GetRivet()
        {
            return _rivet;
        }

        public SpriteComponent GetBladeOver()
        {
            return _bladeOver;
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
