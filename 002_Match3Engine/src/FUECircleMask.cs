/*
 * Each frame, passes the screen-space centre and radius of a circle RectTransform to the target
 * image's material, so its shader can draw a circular cutout there. The canvas is cached in Start,
 * so Update depends on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FUECircleMask : MonoBehaviour
{
    public Image targetImage;
    public RectTransform circleRect;
    private Canvas _cachedCanvas;

    void Start()
    {
        _cachedCanvas = MonoSingleton<UIMainController>.Instance.GetMainCanvas();
    }

    void Update()
    {
        // A null camera projects the position the way a screen-space overlay canvas does.
        Vector2 circleScreenPosition = RectTransformUtility.WorldToScreenPoint(null, circleRect.position);
        
        float circleCenterX = circleScreenPosition.x;
        float circleCenterY = circleScreenPosition.y;

        // Rect width is in canvas units, and multiplying by scaleFactor gives pixels, e.g. 100 ×
        // 1.5 = 150, which makes the radius 75.
        float circleDiameter = circleRect.rect.width * _cachedCanvas.scaleFactor;
        float radius = circleDiameter * 0.5f;
        
        targetImage.material.SetFloat("_CircleCenterX", circleCenterX);
        targetImage.material.SetFloat("_CircleCenterY", circleCenterY);
        targetImage.material.SetFloat("_CircleRadius", radius);
    }
}
