/*
 * Road point view that only swaps its status image's sprite.
 */
using UnityEngine;
using UnityEngine.UI;


public class UIFairyTaleRoadPoint : MonoBehaviour
{
    [SerializeField] private Image _statusImage;

    public void SetSprite(Sprite sprite)
    {
        _statusImage.sprite = sprite;
    }
}
