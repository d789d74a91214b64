/*
 * Swaps a material on a set of UI images to show an active or inactive look, with entries for both
 * steps in the Inspector context menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageMaterialChanger : MonoBehaviour
{
    [SerializeField] private Image[] _images;
    [SerializeField] private bool _isActive;
    [SerializeField] private Material[] _materials = new Material[2];
    public void SetMaterial(bool isActive)
    {
        _isActive = isActive;
        // Active uses material index 0 and inactive uses 1, so the array needs at least two
        // entries.
        if (isActive)
            SwichMaterial(0);
        else
            SwichMaterial(1);
    }

    public void SwichMaterial(int index)
    {
        foreach (var image in _images)
            image.material = _materials[index];
    }

    [ContextMenu("FillData")]
    public void FillData()
    {
        _images = null;
        // Without the includeInactive argument, images on inactive child objects are not
        // collected.
        _images = GetComponentsInChildren<Image>();
    }

    [ContextMenu("SetMaterial")]
    private void SetMaterial()
    {
        SetMaterial(_isActive);
    }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, so images are gathered
    /// automatically.
    /// </summary>
    void Reset()
    {
        FillData();
    }
}
