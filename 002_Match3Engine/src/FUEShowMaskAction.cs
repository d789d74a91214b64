/*
 * Shows a tutorial mask over a target RectTransform. ShowMask copies the configured properties
 * into the mask controller and places the mask at root. It then runs a DOTween sequence that fades
 * the inner and outer images and shrinks the mask scale, both together. When the sequence ends, an
 * optional extra item is created under root and onComplete is raised. HideMask only deactivates
 * this object.
 */
using DG.Tweening;
using Match3Engine.FUE;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FUEShowMaskAction : MonoBehaviour
{
    public UIFUEMaskController mask;
    public FUEMaskProperties data;
    public bool showOnStart = true;
    public float fromScale = 2;
    public float toScale = 1;
    public float fromOpacity;
    public float toOpacity = 1;
    public float duration = 1f;
    public RectTransform root;
    public AdditionalItem additionalItemTemplate;

    public UnityEvent onComplete;

    void Start()
    {
        if(showOnStart) ShowMask();
    }

    public void ShowMask()
    {
		// копируем целиком данные л, инчае, все меняетс€ в SO и настройки не будут применены позже.
        mask.maskProperties = new FUEMaskProperties(data);

        //если требуемые настройки отключены. скипаем.
        if (!mask.maskProperties.isOn) return;

        // The object is activated before configuring, so the mask is visible as the tweens start;
        // when isOn is false, the early return leaves the object's active state untouched.
        gameObject.SetActive(true);
        mask.maskProperties.position = root.position;
        mask.SetProperties();

        var sq = DOTween.Sequence();

        //если мы задали значение opacity.
        if (fromOpacity != toOpacity)
        {
            // The tween drives this captured local, so the fromOpacity and toOpacity fields are
            // never changed.
            float opacity = fromOpacity;
            sq.Join(
                // твинуем нашу переменную
                DOTween.To(() => opacity, x =>
                    {
                        opacity = x;
                        var color = mask.innerImage.color;
                        color.a = opacity;
                        // Both images get the colour read from innerImage with the new alpha, so
                        // outImage takes innerImage's RGB.
                        mask.innerImage.color = mask.outImage.color = color;
                    }, toOpacity, duration)
            );
        }

        // When from and to are equal, no tween is added for that property.
        if (fromScale != toScale)
        {
            float scale = fromScale;
            sq.Join(
                // твинуем нашу переменную.
                DOTween.To(() => scale, x =>
                    {
                        scale = x;
                        // The scale is uniform, and SetProperties runs on every step so the shader
                        // sees each value in between; the defaults shrink the mask from double
                        // size to its configured size.
                        mask.maskProperties.scale.x = mask.maskProperties.scale.y = scale;
                        mask.SetProperties();
                    }, toScale, duration)
            );
        }

        // Root is resized at once, not animated.
        root.sizeDelta = data.size;

		// по оконании анимации запустить дополнительный итем.
        sq
            .OnComplete(() =>
            {
                // Unity's object check skips the extra item when no template is assigned.
                if (additionalItemTemplate)
                    additionalItemTemplate.CreateItem(root);
                
                EventHelper.SafeCall(onComplete);
            }
            )
            .Play();
    }

    public void HideMask()
    {
        gameObject.SetActive(false);
    }
}
