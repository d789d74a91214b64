/*
 * Each frame, passes the screen-space centre, width and height of a RectTransform to the target
 * image's material, so its shader can cut a rectangle out of an overlay. The main canvas is cached
 * in Start for its scaleFactor, so Update depends on Start having run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class FUERectangleMask : MonoBehaviour
{
    public Image targetImage;
    public RectTransform rectangleRect;
    Canvas _cachedCanvas;

    void Start()
    {
        _cachedCanvas = MonoSingleton<UIMainController>.Instance.GetMainCanvas();
    }

    void Update()
    {
        // Passing a null camera projects the world position the way a screen-space overlay canvas
        // does.
        Vector2 rectangleScreenPosition = RectTransformUtility.WorldToScreenPoint(null, rectangleRect.position);
        
        float rectangleCenterX = rectangleScreenPosition.x;
        float rectangleCenterY = rectangleScreenPosition.y;

        // Sizes are converted from canvas units to pixels to match the centre, e.g. 200 × 80 at
        // scaleFactor 2 gives 400 × 160.
        float rectangleWidth = rectangleRect.rect.width * _cachedCanvas.scaleFactor;
        float rectangleHeight = rectangleRect.rect.height * _cachedCanvas.scaleFactor;
        
        targetImage.material.SetFloat("_RectangleCenterX", rectangleCenterX);
        targetImage.material.SetFloat("_RectangleCenterY", rectangleCenterY);
        targetImage.material.SetFloat("_RectangleWidth", rectangleWidth);
        targetImage.material.SetFloat("_RectangleHeight", rectangleHeight);
    }
}
