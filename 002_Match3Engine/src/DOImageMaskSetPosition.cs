/*
 * Moves a mask's centre to the screen point of a target RectTransform, plus an offset, projected
 * through the main canvas camera.
 */
using UnityEngine;

public class DOImageMaskSetPosition : MonoBehaviour
{
    public UIImageMaskController mask;
    public RectTransform root;
    public Vector3 offset;

    public void SetPosition()
    {
        var cam = MonoSingleton<UIMainController>.Instance.GetMainCanvas().worldCamera;
        // The Vector3 sum is narrowed to Vector2, so the offset's z and the screen depth are
        // dropped.
        mask.position = cam.WorldToScreenPoint(root.position) + offset;
    }
}
