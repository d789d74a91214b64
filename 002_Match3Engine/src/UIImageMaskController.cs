/*
 * Holds an image mask's settings and writes them as shader properties to the mask Image's material
 * when ApplyParams is called. That happens on Awake when ApplyOnAwake is set, in edit mode as
 * well. Other components change fields such as opacity, scale or position and then call
 * ApplyParams; nothing reaches the shader until they do.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UIImageMaskController : MonoBehaviour
{
    public Image mask;
    public bool isOn;

    [Header("В приоритете будет использоваться прямая ссылка")] 
    [Space(5)]
    public Texture2D texture;

    [Space(5)]
    public Vector2 position;
    public Vector2 size;
    public Vector2 pivot;
    public Vector2 scale;
    public Vector2 slice;
    public float opacity;
    public float additive;
    public bool flipXY;
    public bool mirrorX;
    public bool mirrorY;
    
    [Space(5)]
    public bool ApplyOnAwake;
    
    /// <summary>
    /// Created inline, so an instance is there to fall back on.
    /// </summary>
    public AssetBundleTexture bundleTexture = new AssetBundleTexture();
    
    private Material originalMaterial;

    void Awake()
    {
        if (ApplyOnAwake) ApplyParams();
    }

    public void ApplyParams()
    {
        // With isOn false nothing is written, and the material keeps its earlier values.
        if (isOn)
        {
            // The bundle texture is asked for only when texture is null.
            mask.material.SetTexture("_MainTex", texture != null ? texture : bundleTexture.GetSource());
            mask.material.SetFloat("_MaskCenterX", position.x);
            mask.material.SetFloat("_MaskCenterY", position.y);
            mask.material.SetFloat("_MaskSizeX", size.x);
            mask.material.SetFloat("_MaskSizeY", size.y);
            mask.material.SetFloat("_MaskPivotX", pivot.x);
            mask.material.SetFloat("_MaskPivotY", pivot.y);
            // Mirroring negates the scale on that axis, e.g. scale.x 2 with mirrorX sends -2.
            mask.material.SetFloat("_MaskScaleX", !mirrorX ? scale.x : -scale.x);
            mask.material.SetFloat("_MaskScaleY", !mirrorY ? scale.y : -scale.y);
            mask.material.SetFloat("_MaskOpacity", opacity);
            mask.material.SetFloat("_MaskAdditive", additive);
            // The boolean goes to the shader as a float, 0 or 1.
            mask.material.SetFloat("_FlipXY", !flipXY ? 0 : 1);
            mask.material.SetFloat("_MaskSliceX", slice.x);
            mask.material.SetFloat("_MaskSliceY", slice.y);
        }
    }
}
